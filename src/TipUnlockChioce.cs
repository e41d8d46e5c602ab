/*
 * Checkbox and code field for an unlock prompt. The button toggles isChecked together with its
 * "Checked" child, and disabling the panel schedules a reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipUnlockChioce : MonoBehaviour
{
    [SerializeField]
    private Button checkBtn;
    public bool isChecked;
    public InputField codeGet;
    public Text starValue;
    private void Start()
    {
        checkBtn.onClick.AddListener(() => {
            Checkclick();
        });
    }
    void Checkclick()
    {
        isChecked = !isChecked;
        if (isChecked)
        {
            checkBtn.transform.Find("Checked").gameObject.SetActive(true);
        }
        else
        {
            checkBtn.transform.Find("Checked").gameObject.SetActive(false);
        }

    }
    private void OnDisable()
    {
                // This runs through DoDelay after the panel is disabled. It unchecks through
                // Checkclick so the mark stays in step with isChecked, and it clears the code.
                Singleton<DoDelay>.Instance.DoDelaySet(1, () =>
     {
         if (this.isChecked)
         { Checkclick(); }
         this.codeGet.text = "";
    });
}

    // Update is called once per frame
    void Update()
    {

    }
}
