/// <summary>
/// Names two video ad reward types, with DoubleCoins valued zero and SimpleReward one.
/// </summary>
public enum VideoAdRewardType
{
    DoubleCoins,
    SimpleReward
}
