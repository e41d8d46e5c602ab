/// <summary>
/// 答题结果 (LandSet.answerQuestion).
/// </summary>
public enum answerJudge
{
    right,
    wrong,
    addEnergy,
    Allright
}
