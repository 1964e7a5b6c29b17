/// <summary>
/// Exception type with no state of its own; both constructors pass straight to System.Exception,
/// one with an optional message.
/// </summary>
public class WordNotFoundException : System.Exception {
	public WordNotFoundException() {}
	public WordNotFoundException(string message) : base(message) {}
}
