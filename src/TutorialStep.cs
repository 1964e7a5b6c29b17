/// <summary>
/// Lists nine tutorial steps, valued zero through eight in declaration order.
/// </summary>
public enum TutorialStep
{
    Turn,
    Boost,
    CollectCoin,
    ShootUnityMeteor,
    CollectPowerup,
    ShootMeteor,
    CollectHelmet,
    DeliverHelmet,
    TapLaserBar
}
