/// <summary>
/// Marks this assembly for AssemblyResolver (only typeof(DynamicMethodBuilder).Assembly is used)
/// </summary>
sealed class DynamicMethodBuilder
{
}
