/*
 * Slides a detail panel with DOTween: when enabled it moves to target over 0.6 s, and close moves
 * it back to its recorded start and deactivates the object when the tween ends. SetImgShow loads
 * the detail sprite and hides the Image when no name is given.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class OutControl : MonoBehaviour
{
    [SerializeField]
    RectTransform panel;
    Vector3 postion;

    [SerializeField]
    Transform target;

    [SerializeField]
    Button close;

    [SerializeField]
    Image ImgDetail;


    private void Awake()
    {
        // Awake runs before the first OnEnable, so the return position is recorded before any
        // slide.
        postion = panel.transform.position;
    }
    // Use this for initialization
    void Start()
    {
        close.onClick.AddListener(CloseSet);
    }

    public void SetImgShow(string AbPath, string ImageDetail)
    {
        StartCoroutine(ValueSet.LoadSpriteByWWW(AbPath + ImageDetail, ImgDetail));

        if (string.IsNullOrEmpty(ImageDetail))
        {
            ImgDetail.enabled = false;
        }
        else
        {
            ImgDetail.enabled = true;
        }
    }

    void CloseSet()
    {
        panel.DOMove(postion, 0.6f).onComplete += delegate ()
        {
            gameObject.SetActive(false);
        };
    }

    private void OnEnable()
    {
        panel.DOMove(target.position, 0.6f).onComplete += MoveEnd;
    }

    private void OnDisable()
    {
        
    }

    private void MoveEnd()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
