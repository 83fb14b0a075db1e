/// <summary>
/// An internal static class that is empty, with no members or behavior.
/// </summary>
internal static class Module1
{
}
