/// <summary>
/// Joins the given strings in order, with nothing between them.
/// </summary>
public static class StringKit
{
	public static string CombineString(params string[] parts)
	{
		return string.Concat(parts);
	}
}
