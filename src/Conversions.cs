/// <summary>
/// Report words of the coded values in the injector and pump reports (TestReportWriter)
/// </summary>
internal static class Conversions
{
    // "Injector type:" kind 2 (positions and stroke volumes) = 1, the others = 0
    internal enum InjectorType
    {
        Mechanical,
        UnitInjector
    }

    // "Equipment:" codes 0..4; 3 has its deliveries set by the actuator angle
    internal enum PumpEquipment
    {
        Mechanical,
        Solenoid,
        Boost,
        Electronic,
        Timer
    }

    // "Pressure control:"
    internal enum PressureControl
    {
        Off,
        On
    }

    // "Regulator:" governor type
    internal enum RegulatorType
    {
        MinMax,
        AllSpeed
    }

    // "Rotation:"
    internal enum PumpDirection
    {
        Clockwise,
        Counterclockwise
    }
}
