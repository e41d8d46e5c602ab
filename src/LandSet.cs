/*
 * Turns a quiz answer into an answerJudge outcome for the selected land's question list and
 * records the answered question's index in ValueSet.LandLevelNow. It tells MessageInit to end the
 * land on a wrong answer, and at each third of the list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DotaMsgData;

public static class LandSet
{
    public static answerJudge answerQuestion(bool isRight,string SceneName)
    {
        
        if (isRight)
        {
            int count = 0;
            // When no question matches SceneName, count ends at the list length, LandLevelNow
            // keeps its old value, and the result is right.
            foreach (var m in ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].questions)
            {
                if (m.Scene == SceneName)
                {
                    ValueSet.LandLevelNow = count;
                    break;
                }

                count++;
            }

            var allcount = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].questions.Count;

            // With 9 questions, indices 2 and 5 give addEnergy, index 8 gives Allright, and any
            // other index gives right.
            if (count == allcount/3-1)
            {
                Singleton<MessageInit>.Instance.EndDealWithLandSet();
                return answerJudge.addEnergy;
            }
            else if (count == 2*(allcount / 3) - 1)
            {
                Singleton<MessageInit>.Instance.EndDealWithLandSet();
                return answerJudge.addEnergy;
            }
            else if(count == allcount - 1)
            {
                Singleton<MessageInit>.Instance.EndDealWithLandSet();

                return answerJudge.Allright;
            }
            else
            {
                return answerJudge.right;
            }




        }
        else
        {
            Singleton<MessageInit>.Instance.EndDealWithLandSetKeep();
            return answerJudge.wrong;
        }
    }

}
