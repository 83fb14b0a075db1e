/*
 * Turns a raw result stream into a plain-text test report, with one public entry point for
 * injector results and one for pump results. Each entry point reads the whole input into one
 * string behind a resource prefix, then pulls fields out of it through ReadField, whose position
 * and length arguments are keys into ResourceAccessor rather than literal offsets. Parsed numbers
 * are shifted or scaled by resource constants and written as labelled lines whose formats come
 * from StringResources. The injector path also calls WriteVolumeSection five times, passing in the
 * positions it computed so each section can correct its volume.
 */
using System.IO;

internal static class TestReportWriter
{
    /// <summary>
    /// Writes header lines, then lines chosen by the injector kind and its type code, then five
    /// volume sections. Within the first type, only kinds 0, 3 and 4 add lines in the switches
    /// below; any other kind skips them.
    /// </summary>
    public static void WriteInjectorReport(string workOrder, string batch, Stream input, Stream output)
    {
        var reader = new StreamReader(input);
        // Input is repositioned by a resource-defined offset and origin before its remainder is
        // read in one go.
        reader.BaseStream.Seek(ResourceAccessor.GetInt(0), (SeekOrigin)ResourceAccessor.GetInt(0));
        // The prefix becomes part of data, so every ReadField position counts its characters;
        // input too short for a field makes Substring throw ArgumentOutOfRangeException.
        var data = StringResources.GetString(11457) + reader.ReadToEnd();

        var writer = new StreamWriter(output);
        writer.BaseStream.Seek(ResourceAccessor.GetInt(0), (SeekOrigin)ResourceAccessor.GetInt(0));

        // A one-character field holds the kind; int.Parse throws FormatException on a non-digit,
        // which stops the report before any line is written.
        var injectorKind = int.Parse(ReadField(data, 98, 1));
        // Only the kind equal to GetInt(4) gets type code GetInt(1); every other kind gets
        // GetInt(0).
        var typeCode = injectorKind == ResourceAccessor.GetInt(4) ? ResourceAccessor.GetInt(1) : ResourceAccessor.GetInt(0);
        // Enum ToString writes the member name, or the bare number if the code has no named
        // member.
        var injectorType = (Conversions.InjectorType)typeCode;

        var backwardPosition = ResourceAccessor.GetDouble(0);
        var forwardPosition = ResourceAccessor.GetDouble(0);
        double value;

        writer.WriteLine(StringResources.GetString(11459), batch);
        writer.WriteLine(StringResources.GetString(11477), workOrder);
        writer.WriteLine(StringResources.GetString(11303), injectorType.ToString());
        writer.WriteLine();

        // The first type is tested against literal 0 and the second against a resource value, so a
        // type code matching neither writes no type lines while the volume sections still run.
        if (typeCode == 0)
        {
            switch (injectorKind)
            {
                case 0:
                    writer.WriteLine(StringResources.GetString(11273));
                    break;
                case 3:
                    // Kind 3 shifts the field by GetDouble(1) while kind 4 prints it unchanged,
                    // under the same label.
                    value = double.Parse(ReadField(data, 57, 4)) + ResourceAccessor.GetDouble(1);
                    writer.WriteLine(StringResources.GetString(11289), value.ToString());
                    break;
                case 4:
                    value = double.Parse(ReadField(data, 57, 4));
                    writer.WriteLine(StringResources.GetString(11289), value.ToString());
                    break;
            }

            if (injectorKind == 0)
            {
                writer.WriteLine(StringResources.GetString(11368));
            }
            else
            {
                // The line is written only when kind minus GetInt(9) lies from 0 to GetInt(1)
                // inclusive; any other kind, including negative differences, writes nothing here.
                var offset = injectorKind - ResourceAccessor.GetInt(9);
                if (offset >= 0 && offset <= ResourceAccessor.GetInt(1))
                {
                    value = double.Parse(ReadField(data, 61, 4));
                    writer.WriteLine(StringResources.GetString(11387), value.ToString());
                }
            }

            switch (injectorKind)
            {
                case 0:
                    writer.WriteLine(StringResources.GetString(11340));
                    break;
                case 3:
                    value = double.Parse(ReadField(data, 115, 4)) + ResourceAccessor.GetDouble(2);
                    writer.WriteLine(StringResources.GetString(11345), value.ToString());
                    break;
                case 4:
                    // Kind 4 takes kind 3's shifted value and rescales it; for a field of 10 it
                    // prints GetDouble(3) × (10 + GetDouble(2)) / GetDouble(4).
                    value = ResourceAccessor.GetDouble(3) * (double.Parse(ReadField(data, 115, 4)) + ResourceAccessor.GetDouble(2)) / ResourceAccessor.GetDouble(4);
                    writer.WriteLine(StringResources.GetString(11345), value.ToString());
                    break;
            }

            switch (injectorKind)
            {
                case 0:
                    writer.WriteLine(StringResources.GetString(11685));
                    break;
                case 3:
                    value = double.Parse(ReadField(data, 105, 4)) + ResourceAccessor.GetDouble(5);
                    writer.WriteLine(StringResources.GetString(11701), value.ToString());
                    break;
                case 4:
                    value = double.Parse(ReadField(data, 105, 4)) + ResourceAccessor.GetDouble(6);
                    writer.WriteLine(StringResources.GetString(11701), value.ToString());
                    break;
            }

            switch (injectorKind)
            {
                case 0:
                    value = ResourceAccessor.GetDouble(7);
                    writer.WriteLine(StringResources.GetString(11655), value.ToString());
                    break;
                case 3:
                    // Kinds 3 and 4 subtract different baselines, GetDouble(8) and GetDouble(10),
                    // but share the multiplier GetDouble(9); kind 0 prints the constant
                    // GetDouble(7) without reading a field.
                    value = (double.Parse(ReadField(data, 118, 9)) - ResourceAccessor.GetDouble(8)) * ResourceAccessor.GetDouble(9);
                    writer.WriteLine(StringResources.GetString(11655), value.ToString());
                    break;
                case 4:
                    value = (double.Parse(ReadField(data, 118, 9)) - ResourceAccessor.GetDouble(10)) * ResourceAccessor.GetDouble(9);
                    writer.WriteLine(StringResources.GetString(11655), value.ToString());
                    break;
            }
        }
        else if (typeCode == ResourceAccessor.GetInt(1))
        {
            // Both positions are kept in locals because WriteVolumeSection adds them to every
            // section's volume; outside this branch they keep their GetDouble(0) start value.
            backwardPosition = ResourceAccessor.GetDouble(11) - double.Parse(ReadField(data, 57, 9)) / ResourceAccessor.GetDouble(12);
            writer.WriteLine(StringResources.GetString(11755), backwardPosition.ToString());
            forwardPosition = ResourceAccessor.GetDouble(11) - double.Parse(ReadField(data, 92, 9)) / ResourceAccessor.GetDouble(12);
            writer.WriteLine(StringResources.GetString(11771), forwardPosition.ToString());
            // Same baseline-and-multiplier pattern as kinds 3 and 4 above, using GetDouble(13) and
            // GetDouble(9).
            value = (double.Parse(ReadField(data, 105, 9)) - ResourceAccessor.GetDouble(13)) * ResourceAccessor.GetDouble(9);
            writer.WriteLine(StringResources.GetString(11655), value.ToString());
        }

        // Sections start at keys 137, 143, 148, 153 and 158 and each reads five consecutive keys,
        // so the first covers 137 to 141; key 142 is read inside every section as the reference
        // volume. The last six arguments are label keys for that section.
        WriteVolumeSection(writer, data, injectorKind, typeCode, backwardPosition, forwardPosition, 137, 11722, 11564, 11529, 11627, 11595, 11606);
        WriteVolumeSection(writer, data, injectorKind, typeCode, backwardPosition, forwardPosition, 143, 11955, 12009, 12022, 11820, 11776, 11875);
        WriteVolumeSection(writer, data, injectorKind, typeCode, backwardPosition, forwardPosition, 148, 11840, 12194, 12175, 12257, 12225, 12076);
        WriteVolumeSection(writer, data, injectorKind, typeCode, backwardPosition, forwardPosition, 153, 12041, 12140, 12106, 10401, 10370, 10466);
        WriteVolumeSection(writer, data, injectorKind, typeCode, backwardPosition, forwardPosition, 158, 10432, 10278, 10247, 10365, 10321, 10672);

        // Flush moves buffered text into output before its position is set, so the report is in
        // the stream when the caller receives it.
        writer.Flush();
        output.Position = ResourceAccessor.GetInt(0);
    }

    /// <summary>
    /// Writes header lines, the equipment and three flag settings, groups of measured values
    /// separated by blank lines, then equipment-specific formulas. Equipment code GetInt(9)
    /// switches the offset lines to formulas of the bubble angle and adds three linearity means.
    /// </summary>
    public static void WritePumpReport(string workOrder, string batch, Stream input, Stream output)
    {
        var reader = new StreamReader(input);
        reader.BaseStream.Seek(ResourceAccessor.GetInt(0), (SeekOrigin)ResourceAccessor.GetInt(0));
        var data = StringResources.GetString(10641) + reader.ReadToEnd();

        var writer = new StreamWriter(output);
        writer.BaseStream.Seek(ResourceAccessor.GetInt(0), (SeekOrigin)ResourceAccessor.GetInt(0));

        var equipmentCode = int.Parse(ReadField(data, 140, 10));
        var bubbleAngle = double.Parse(ReadField(data, 163, 10));
        double value;

        writer.WriteLine(StringResources.GetString(10643), batch);
        writer.WriteLine(StringResources.GetString(10725), workOrder);

        // The equipment code indexes this array of resource keys, not the enum directly: code 2
        // picks key 4, and GetInt(4) is cast to PumpEquipment. Codes below 0 or above 4 write no
        // equipment line.
        var equipmentKeys = new[] { 0, 1, 4, 9, 10 };
        if (equipmentCode >= 0 && equipmentCode < equipmentKeys.Length)
        {
            var equipment = (Conversions.PumpEquipment)ResourceAccessor.GetInt(equipmentKeys[equipmentCode]);
            writer.WriteLine(StringResources.GetString(10739), equipment.ToString());
        }

        // Each flag writes its line only for 0 or GetInt(1); any other value leaves the line out
        // without error.
        var pressureFlag = int.Parse(ReadField(data, 57, 1));
        if (pressureFlag == 0)
        {
            writer.WriteLine(StringResources.GetString(10692), ((Conversions.PressureControl)ResourceAccessor.GetInt(0)).ToString());
        }
        else if (pressureFlag == ResourceAccessor.GetInt(1))
        {
            writer.WriteLine(StringResources.GetString(10692), ((Conversions.PressureControl)ResourceAccessor.GetInt(1)).ToString());
        }

        var regulatorFlag = int.Parse(ReadField(data, 111, 1));
        if (regulatorFlag == 0)
        {
            writer.WriteLine(StringResources.GetString(10539), ((Conversions.RegulatorType)ResourceAccessor.GetInt(0)).ToString());
        }
        else if (regulatorFlag == ResourceAccessor.GetInt(1))
        {
            writer.WriteLine(StringResources.GetString(10539), ((Conversions.RegulatorType)ResourceAccessor.GetInt(1)).ToString());
        }

        var directionFlag = int.Parse(ReadField(data, 142, 10));
        if (directionFlag == 0)
        {
            writer.WriteLine(StringResources.GetString(10556), ((Conversions.PumpDirection)ResourceAccessor.GetInt(0)).ToString());
        }
        else if (directionFlag == ResourceAccessor.GetInt(1))
        {
            writer.WriteLine(StringResources.GetString(10556), ((Conversions.PumpDirection)ResourceAccessor.GetInt(1)).ToString());
        }

        value = double.Parse(ReadField(data, 164, 10));
        writer.WriteLine(StringResources.GetString(10497), value.ToString());
        // The bubble angle parsed at the start is printed here and reused by the
        // equipment-specific formulas below.
        writer.WriteLine(StringResources.GetString(10601), bubbleAngle.ToString());
        value = double.Parse(ReadField(data, 165, 10));
        writer.WriteLine(StringResources.GetString(10568), value.ToString());

        writer.WriteLine();

        value = double.Parse(ReadField(data, 166, 10));
        writer.WriteLine(StringResources.GetString(10591), value.ToString());
        value = double.Parse(ReadField(data, 137, 10));
        writer.WriteLine(StringResources.GetString(10929), value.ToString());

        writer.WriteLine();

        value = double.Parse(ReadField(data, 143, 10));
        writer.WriteLine(StringResources.GetString(10901), value.ToString());

        writer.WriteLine();

        value = double.Parse(ReadField(data, 150, 10));
        writer.WriteLine(StringResources.GetString(10957), value.ToString());
        // For equipment GetInt(9) both lines are linear in the bubble angle, e.g. angle 2 gives
        // GetDouble(19) + 2 × GetDouble(20); other equipment write only the second line, with
        // field key 147 in place of the angle.
        if (equipmentCode == ResourceAccessor.GetInt(9))
        {
            value = ResourceAccessor.GetDouble(16) + ResourceAccessor.GetDouble(17) * bubbleAngle;
            writer.WriteLine(StringResources.GetString(10809), value.ToString());
            value = ResourceAccessor.GetDouble(19) + ResourceAccessor.GetDouble(20) * bubbleAngle;
            writer.WriteLine(StringResources.GetString(10768), value.ToString());
        }
        else
        {
            value = ResourceAccessor.GetDouble(19) + ResourceAccessor.GetDouble(20) * double.Parse(ReadField(data, 147, 10));
            writer.WriteLine(StringResources.GetString(10768), value.ToString());
        }
        // GetDouble(22) is the divisor shared by this line, its twin below and the three linearity
        // means.
        value = double.Parse(ReadField(data, 152, 10)) / ResourceAccessor.GetDouble(22);
        writer.WriteLine(StringResources.GetString(10831), value.ToString());

        writer.WriteLine();

        value = double.Parse(ReadField(data, 167, 10));
        writer.WriteLine(StringResources.GetString(11198), value.ToString());
        // Repeats the block above for the second set of fields, keys 167, 146 and 151.
        if (equipmentCode == ResourceAccessor.GetInt(9))
        {
            value = ResourceAccessor.GetDouble(16) + ResourceAccessor.GetDouble(17) * bubbleAngle;
            writer.WriteLine(StringResources.GetString(11242), value.ToString());
            value = ResourceAccessor.GetDouble(19) + ResourceAccessor.GetDouble(20) * bubbleAngle;
            writer.WriteLine(StringResources.GetString(11205), value.ToString());
        }
        else
        {
            value = ResourceAccessor.GetDouble(19) + ResourceAccessor.GetDouble(20) * double.Parse(ReadField(data, 146, 10));
            writer.WriteLine(StringResources.GetString(11205), value.ToString());
        }
        value = double.Parse(ReadField(data, 151, 10)) / ResourceAccessor.GetDouble(22);
        writer.WriteLine(StringResources.GetString(11056), value.ToString());

        // The three linearity means appear only for equipment GetInt(9), after a separating blank
        // line.
        if (equipmentCode == ResourceAccessor.GetInt(9))
        {
            writer.WriteLine();
            var linearityMean = double.Parse(ReadField(data, 139, 10)) / ResourceAccessor.GetDouble(22);
            writer.WriteLine(StringResources.GetString(11107), linearityMean.ToString());
            linearityMean = double.Parse(ReadField(data, 145, 10)) / ResourceAccessor.GetDouble(22);
            writer.WriteLine(StringResources.GetString(11087), linearityMean.ToString());
            linearityMean = double.Parse(ReadField(data, 168, 10)) / ResourceAccessor.GetDouble(22);
            writer.WriteLine(StringResources.GetString(9387), linearityMean.ToString());
        }

        // Flushed before the position change, as in the injector report.
        writer.Flush();
        output.Position = ResourceAccessor.GetInt(0);
    }

    /// <summary>
    /// Writes one volume section: four lines from keys firstField to firstField+3, then a volume
    /// line from firstField+4 handled by type code and kind. The position arguments are used only
    /// for the second type code.
    /// </summary>
    private static void WriteVolumeSection(StreamWriter writer, string data, int injectorKind, int typeCode, double backwardPosition, double forwardPosition, int firstField, int accuracyText, int repeatabilityText, int linearityText, int pulsesText, int shotVolumeText, int deviationText)
    {
        writer.WriteLine();

        var value = double.Parse(ReadField(data, firstField, 10));
        writer.WriteLine(StringResources.GetString(accuracyText), value.ToString());
        value = double.Parse(ReadField(data, firstField + 1, 10));
        writer.WriteLine(StringResources.GetString(repeatabilityText), value.ToString());
        value = double.Parse(ReadField(data, firstField + 2, 10));
        writer.WriteLine(StringResources.GetString(linearityText), value.ToString());
        // The pulse value is scaled by GetDouble(6), the constant kind 4 adds to field 105 in the
        // injector report.
        value = double.Parse(ReadField(data, firstField + 3, 10)) * ResourceAccessor.GetDouble(6);
        writer.WriteLine(StringResources.GetString(pulsesText), value.ToString());

        var volumeField = firstField + 4;
        if (typeCode == 0)
        {
            var measuredVolume = double.Parse(ReadField(data, volumeField, 10));
            // The reference volume always comes from key 142, so all five sections compare against
            // the same value.
            var referenceVolume = double.Parse(ReadField(data, 142, 10));
            var shotVolume = ResourceAccessor.GetDouble(0);

            // Kind 3 takes the reference as shot volume; kinds 0 and 4 take the smaller of
            // measured and reference. Other kinds write neither this nor the deviation line.
            switch (injectorKind)
            {
                case 3:
                    shotVolume = referenceVolume;
                    writer.WriteLine(StringResources.GetString(shotVolumeText), shotVolume.ToString());
                    break;
                case 0:
                case 4:
                    shotVolume = measuredVolume < referenceVolume ? measuredVolume : referenceVolume;
                    writer.WriteLine(StringResources.GetString(shotVolumeText), shotVolume.ToString());
                    break;
            }

            switch (injectorKind)
            {
                case 3:
                    // For kind 3, measured 5 and reference 3 give deviation 2, while measured 2
                    // gives GetDouble(0).
                    value = measuredVolume < shotVolume ? ResourceAccessor.GetDouble(0) : measuredVolume - shotVolume;
                    writer.WriteLine(StringResources.GetString(deviationText), value.ToString());
                    break;
                case 0:
                case 4:
                    // Kinds 0 and 4 subtract the constant GetDouble(14) rather than the shot
                    // volume: measured 5 and reference 3 make shot 3 and print 5 − GetDouble(14).
                    value = measuredVolume < shotVolume ? ResourceAccessor.GetDouble(0) : measuredVolume - ResourceAccessor.GetDouble(14);
                    writer.WriteLine(StringResources.GetString(deviationText), value.ToString());
                    break;
            }
        }
        else if (typeCode == ResourceAccessor.GetInt(1))
        {
            // The second type sums the field, GetDouble(15) and both positions, divides by
            // GetDouble(12), the divisor also used for the positions, and prints under the
            // deviation label with no shot-volume line.
            var measuredVolume = (double.Parse(ReadField(data, volumeField, 10)) + ResourceAccessor.GetDouble(15) + backwardPosition + forwardPosition) / ResourceAccessor.GetDouble(12);
            writer.WriteLine(StringResources.GetString(deviationText), measuredVolume.ToString());
        }
    }

    /// <summary>
    /// Both arguments are keys: ReadField(data, 57, 4) returns GetInt(4) characters starting at
    /// index GetInt(57) of data, prefix included.
    /// </summary>
    private static string ReadField(string data, int start, int length)
    {
        return data.Substring(ResourceAccessor.GetInt(start), ResourceAccessor.GetInt(length));
    }
}
