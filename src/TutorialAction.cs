/// <summary>
/// Lists four tutorial actions, numbered from zero in declaration order, with Wait as zero.
/// </summary>
public enum TutorialAction
{
    Wait,
    Display,
    TapToContinue,
    Act
}
