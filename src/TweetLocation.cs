/// <summary>
/// Names two tweet locations, with Main valued zero and GameEnd one.
/// </summary>
public enum TweetLocation
{
    Main,
    GameEnd
}
