/*
 * Turns horizontal mouse drags into swipe messages while the LoginedMain panel is shown. OnGUI
 * records the press position. On release it compares the x values and uses SendMessage to send
 * ChildSet.changHeroget with left or right to this object's components.
 */
using UnityEngine;

public class TouchGet : MonoBehaviour
{

    Vector2 touchFirst = Vector2.zero;
    Vector2 touchSecond = Vector2.zero;

    [SerializeField]
    LoginedMain mLoginedMain;


    void OnGUI()
    {
        if (!mLoginedMain.isShowed())
        {
            return;
        }

        if (Event.current.type == EventType.mouseDown)//类型是按下鼠标
        {
            this.touchFirst = Event.current.mousePosition;
        }
        if (Event.current.type == EventType.mouseUp)//类型是松开
        {
            this.touchSecond = Event.current.mousePosition;


            // The threshold is inclusive of 6, so a drag from x 100 to 94 counts as a left swipe.
            if (Mathf.Abs(touchSecond.x - this.touchFirst.x) < 6)//起始滑动点必须超过6像素才算有效滑动
                return;



            if (touchSecond.x < this.touchFirst.x)
            {
                //往左侧滑动


                transform.SendMessage(ChildSet.changHeroget, ChildSet.direcget.left);


            }
            if (touchSecond.x > this.touchFirst.x)
            {
                //往右侧滑动


                transform.SendMessage(ChildSet.changHeroget, ChildSet.direcget.right);

            }
            this.touchFirst = this.touchSecond;//滑动结束，把第二个位置储存成第一个位置

        }
    }

    void Start()
    {

    }

    void Update()
    {

    }


}
