using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
/// <summary>
/// Binder that picks the first candidate whose types match exactly, with no widening, coercion or
/// base-type matching. A null argument matches only parameters or fields whose type is not a value
/// type.
/// </summary>
internal sealed class TypeMatchBinder : Binder {
    private Type expectedReturnType;
    private Type[] genericArguments;
    private bool hasGenericArguments;
    public TypeMatchBinder() {
    }
    /// <summary>
    /// The return type is checked only by SelectMethod, and only for candidates that are
    /// MethodInfo.
    /// </summary>
    public TypeMatchBinder(Type returnType) {
        expectedReturnType = returnType;
    }
    public TypeMatchBinder(Type returnType, Type[] typeArguments) {
        expectedReturnType = returnType;
        genericArguments = typeArguments;
        // Computed once here: a null or empty array counts as "no type arguments", so only
        // non-generic methods can then be chosen.
        hasGenericArguments = typeArguments != null && typeArguments.Length != 0;
    }
    public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture) {
        for (int i = 0; i < match.Length; i++) {
            FieldInfo field = match[i];
            // A null value matches any field whose type is not a value type. Otherwise the field
            // type must equal the value's runtime type, so a string value does not match an object
            // field.
            if (value == null ? !field.FieldType.IsValueType : field.FieldType.Equals(value.GetType())) {
                return field;
            }
        }
        return null;
    }
    public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state) {
        // No state is produced, which is why ReorderArgumentArray has nothing to undo.
        state = null;
        for (int i = 0; i < match.Length; i++) {
            MethodBase method = match[i];
            // Generic method definitions are considered only when type arguments were supplied,
            // and non-generic methods only when none were.
            if (hasGenericArguments != method.IsGenericMethodDefinition) {
                continue;
            }
            if (ParametersMatch(method.GetParameters(), args)) {
                return method;
            }
        }
        return null;
    }
    /// <summary>
    /// Uses Convert.ChangeType, which ignores the culture argument here. An InvalidCastException
    /// becomes null; any other exception from the conversion reaches the caller.
    /// </summary>
    public override object ChangeType(object value, Type type, CultureInfo culture) {
        try {
            return System.Convert.ChangeType(value, type);
        } catch (InvalidCastException) {
            return null;
        }
    }
    /// <summary>
    /// Left empty because BindToMethod never reorders args or uses named arguments.
    /// </summary>
    public override void ReorderArgumentArray(ref object[] args, object state) {
    }
    public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers) {
        for (int i = 0; i < match.Length; i++) {
            MethodBase method = match[i];
            if (hasGenericArguments != method.IsGenericMethodDefinition) {
                continue;
            }
            // Arity is compared first, so MakeGenericMethod is only tried when the counts agree.
            // For example, two supplied type arguments skip a method with one type parameter.
            if (hasGenericArguments && method.GetGenericArguments().Length != genericArguments.Length) {
                continue;
            }
            MethodInfo info = method as MethodInfo;
            if (info != null) {
                if (hasGenericArguments) {
                    // MakeGenericMethod throws when an argument breaks a constraint. That
                    // candidate is then skipped instead of failing the whole search.
                    try {
                        // Both variables are replaced so that the return type and parameters
                        // checked below belong to the constructed method, with type parameters
                        // substituted.
                        method = info = info.MakeGenericMethod(genericArguments);
                    } catch (Exception) {
                        continue;
                    }
                }
                // Checked after construction, so a generic return such as T is compared as its
                // concrete type. Constructors skip this check because they are not MethodInfo.
                if (expectedReturnType != null && !info.ReturnType.Equals(expectedReturnType)) {
                    continue;
                }
            }
            if (ParametersMatch(method.GetParameters(), types)) {
                return method;
            }
        }
        return null;
    }
    public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers) {
        for (int i = 0; i < match.Length; i++) {
            PropertyInfo property = match[i];
            // Both the property type and the index parameter types must match exactly. A
            // non-indexed property needs an empty indexes array.
            if (property.PropertyType.Equals(returnType) && ParametersMatch(property.GetIndexParameters(), indexes)) {
                return property;
            }
        }
        return null;
    }
    /// <summary>
    /// Runtime argument values are checked position by position. The count must agree, and each
    /// non-null value's GetType() must equal the parameter type exactly. For example, a boxed int
    /// against a long parameter fails.
    /// </summary>
    private bool ParametersMatch(ParameterInfo[] parameters, object[] values) {
        if (parameters.Length != values.Length) {
            return false;
        }
        for (int i = 0; i < parameters.Length; i++) {
            if (values[i] == null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.Equals(values[i].GetType())) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Compile-time version used by SelectMethod and SelectProperty: same count and pairwise equal
    /// types. No assignability is considered.
    /// </summary>
    private static bool ParametersMatch(ParameterInfo[] parameters, Type[] types) {
        if (parameters.Length != types.Length) {
            return false;
        }
        for (int i = 0; i < parameters.Length; i++) {
            if (!parameters[i].ParameterType.Equals(types[i])) {
                return false;
            }
        }
        return true;
    }
}
/// <summary>
/// Array signature layered over an element signature. Width is fixed at construction because it has
/// no setter.
/// </summary>
internal sealed class ArrayNode : ChainedNode {
    private int width;
    private string suffix;
    public int Width {
        get {
            return width;
        }
    }
    public override NodeKind Kind {
        get {
            return NodeKind.Array;
        }
    }
    public override bool IsArray {
        get {
            return true;
        }
    }
    public ArrayNode(TypeSignature e, int s) : base(e) {
        width = s;
    }
    public override string Name {
        get {
            return string.Concat(base.Name, BuildSuffix());
        }
    }
    private string BuildSuffix() {
        // The suffix is built on first use and cached, which stays valid because width never
        // changes.
        if (suffix == null) {
            StringBuilder s = new StringBuilder();
            s.Append(StringDecryptor.DecryptString("", 59117));
            // An opening piece, then one separator for each dimension after the first, then a
            // closing piece. For width 3, the loop appends a separator for i = 0 and i = 1, so two
            // in total.
            for (int i = 0; i < width; i++) {
                if (i < width - 1) {
                    s.Append(StringDecryptor.DecryptString("", 57782));
                }
            }
            s.Append(StringDecryptor.DecryptString("", 63016));
            suffix = s.ToString();
        }
        return suffix;
    }
}
internal class GenericParameterNode : TypeSignature {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object payload;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int offset;
    public object Payload {
        get {
            return payload;
        }
        set {
            payload = value;
        }
    }
    public int Offset {
        get {
            return offset;
        }
        set {
            offset = value;
        }
    }
    public override NodeKind Kind {
        get {
            return NodeKind.GenericParameter;
        }
    }
    public override bool IsGenericParam {
        get {
            return true;
        }
    }
    public GenericParameterNode(string e) : base(e) {
    }
}
/// <summary>
/// Generic instance over an element signature. Arguments is a public field.
/// </summary>
internal sealed class GenericInstanceNode : ChainedNode {
    private string argumentText;
    public TypeSignature[] Arguments;
    public override NodeKind Kind {
        get {
            return NodeKind.GenericInstance;
        }
    }
    public override bool IsGenericInstance {
        get {
            return true;
        }
    }
    public bool HasArguments {
        get {
            return Arguments != null && Arguments.Length != 0;
        }
    }
    public GenericInstanceNode(TypeSignature e) : base(e) {
    }
    public override string Name {
        get {
            return string.Concat(base.Name, BuildArguments());
        }
    }
    private string BuildArguments() {
        // Cached on the first Name read. Changes to Arguments after that are not reflected in
        // Name. When there are no arguments, only the element's name is produced.
        if (argumentText == null) {
            argumentText = HasArguments ? this.FormatArguments(Arguments) : "";
        }
        return argumentText;
    }
}
internal sealed class ByRefNode : ChainedNode {
    public override NodeKind Kind {
        get {
            return NodeKind.ByRef;
        }
    }
    public override bool IsByRef {
        get {
            return true;
        }
    }
    public ByRefNode(TypeSignature e) : base(e) {
    }
    /// <summary>
    /// The element's name followed by a fixed by-ref suffix.
    /// </summary>
    public override string Name {
        get {
            return string.Concat(base.Name, StringDecryptor.DecryptString("", 57917));
        }
    }
}
internal sealed class PointerNode : ChainedNode {
    public PointerNode(TypeSignature e) : base(e) {
    }
    public override NodeKind Kind {
        get {
            return NodeKind.Pointer;
        }
    }
    public override bool IsPointer {
        get {
            return true;
        }
    }
    /// <summary>
    /// The element's name followed by a fixed pointer suffix.
    /// </summary>
    public override string Name {
        get {
            return string.Concat(base.Name, StringDecryptor.DecryptString("", 60878));
        }
    }
}
/// <summary>
/// Base for signatures that wrap another signature. Name starts from the element's name and
/// subclasses append their suffix, so nested chains build names from the inside out.
/// </summary>
internal abstract class ChainedNode : TypeSignature {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TypeSignature parent;
    public TypeSignature Element {
        get {
            return parent;
        }
        set {
            parent = value;
        }
    }
    public override string Name {
        get {
            // Null when there is no element, in which case subclasses append their suffix to
            // nothing.
            return Element?.Name;
        }
    }
    public override bool IsFunctionPointer {
        get {
            return false;
        }
    }
    public override string DisplayName {
        get {
            string s;
            // Without a label, DisplayName is just Name. With a label, a separator and the label
            // text follow.
            if (Label == null) {
                s = Name;
            } else {
                s = Name + StringDecryptor.DecryptString("", 57963) + Label.Text;
            }
            return s;
        }
    }
    /// <summary>
    /// The label is not stored here. Reads and writes go to the element, so in a nested chain they
    /// reach the first element that is not a ChainedNode. Setting it requires a non-null Element.
    /// </summary>
    public override TypeName Label {
        get {
            return Element?.Label;
        }
        set {
            Element.Label = value;
        }
    }
    internal ChainedNode(TypeSignature e) {
        Element = e;
    }
}
internal class ValueNode : TypeSignature {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;
    public int Index {
        get {
            return index;
        }
        set {
            index = value;
        }
    }
    public ValueNode(int e) {
        Index = e;
    }
    public override bool IsPrimitive {
        get {
            return true;
        }
    }
}
