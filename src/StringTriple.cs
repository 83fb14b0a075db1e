/// <summary>
/// Holds three strings fixed at construction; since the properties are private, only the class
/// itself can read them.
/// </summary>
internal class StringTriple
{
    private string First { get; set; }
    private string Second { get; set; }
    private string Third { get; set; }

    public StringTriple(string first, string second, string third)
    {
        First = first;
        Second = second;
        Third = third;
    }
}
