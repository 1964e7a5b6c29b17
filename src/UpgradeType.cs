/// <summary>
/// Lists twelve upgrade types, valued from Shield as zero to ShieldRecharge as eleven.
/// </summary>
public enum UpgradeType
{
    Shield,
    Steering,
    FuelAmount,
    LaserAmount,
    LaserReload,
    AutoFireRate,
    RadarRange,
    MagneticPUDuration,
    ShieldPUDuration,
    FuelPUDuration,
    LaserPUDuration,
    ShieldRecharge
}
