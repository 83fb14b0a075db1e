using System;

/// <summary>
/// The kind of a type signature node
/// </summary>
enum NodeKind
{
    Simple,
    Array,
    GenericParameter,
    GenericInstance,
    ByRef,
    Pointer
}

/// <summary>
/// The element type a parse frame is in (no value is named by the code)
/// </summary>
enum ElementType
{
}

/// <summary>
/// Calling convention flags of a method signature (ECMA-335 II.23.2.1 bit values)
/// </summary>
[Flags]
enum ModifierKind
{
    HasThis = 0x20,
    ExplicitThis = 0x40
}
