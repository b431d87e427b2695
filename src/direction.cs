/// <summary>
/// Direction an enemy rolls in; non is 0, so Random.Range (1, 5) never picks it.
/// </summary>
public enum direction {
	non, up, down, left, right
}
