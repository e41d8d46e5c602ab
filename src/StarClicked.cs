/*
 * Star value panel that grows in when enabled and shrinks out on request. Update changes the image
 * fill by speed per second, and once the fill reaches 0 while shrinking, the object deactivates
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarClicked : MonoBehaviour
{

    [SerializeField]
    Image ShowValue;
    [SerializeField]
    Text Value;
    bool isOut = true;
    [SerializeField]
    float speed;


    void Start()
    {
        ShowValue.GetComponent<Button>().onClick.AddListener(() =>
        {
            In();
        });
    }

    private void OnEnable()
    {
        ShowValue.fillAmount = 0;
        // Uses the login's own value when the viewed user is the logged-in one; otherwise it looks
        // up the viewed user.
        if (ValueSet.TempUserId == ValueSet.Temp_Login.IdGet)
            Value.text = ValueSet.Temp_Login.ZHDorYYX.ToString();
        else
            Value.text = ValueSet.getUserInfo(ValueSet.TempUserId).ZHDorYYX.ToString();

        Out();
    }

    public void Out()
    {
        isOut = true;
    }
    public void In()
    {
        isOut = false;
    }
    void Update()
    {
        if (isOut)
        {
            if (ShowValue.fillAmount < 1)
                ShowValue.fillAmount += speed * Time.deltaTime;
        }
        else
        {
            // With a speed of 2, a full fill empties in 0.5 s and the panel then deactivates.
            ShowValue.fillAmount -= speed * Time.deltaTime;
            if (ShowValue.fillAmount <= 0)
            {
                gameObject.SetActive(false);
            }
        }


    }
}
