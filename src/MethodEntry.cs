using System.Reflection;

/// <summary>
/// The method whose generic arguments resolve generic parameters
/// </summary>
sealed class MethodEntry
{
    internal MethodBase method;
}
