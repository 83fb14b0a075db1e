/*
 * Extracts timing points from sampled signal files and collects named time and value results into
 * lists supplied by the caller. BuildPointResult turns a two-byte code read from the file into a
 * start offset and turns keywords in the test record's description into flags. It then calls
 * ComputeTimePoints when the configured rise threshold is zero, and ComputeTimePointsWithRange
 * otherwise. Both methods locate threshold crossings relative to the signal's minimum or maximum
 * and convert a sample index to time by multiplying it by the sample time. ComputeInrushTime picks
 * a detection strategy by test name and returns an integer time, or 0 when no point is found.
 */
using MathNet.Filtering;
using MathNet.Numerics.Statistics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ipc600;

internal class InrushAnalyzer
{

	public InrushAnalyzer()
	{
	}

	/// <summary>
	/// Stores the caller's list references, so later Add calls append to the caller's own lists;
	/// this must run before AddTimeResult or AddValueResult.
	/// </summary>
	public void SetResultLists(List<NamedTime> timeResults, List<NamedValue> valueResults)
	{
        my_lstresT3T4 = timeResults;
        my_lstresValve = valueResults;
	}

    public void AddTimeResult(NamedTime item)
	{
		// Any exception, including a null list when SetResultLists was not called first, is logged
		// rather than thrown.
		try
		{
            my_lstresT3T4.Add(item);
		}
		catch (Exception msg)
		{
            MainWindow.PrintLogError("AddTempo : " + msg.Message);
        }
	}

    public void AddValueResult(NamedValue item)
    {
        try
        {
            my_lstresValve.Add(item);
        }
        catch (Exception msg)
        {
            MainWindow.PrintLogError("AddValue : " + msg.Message);
        }
    }

    /// <summary>
    /// Both passes use the same configured sample time and thresholds, with alignment off and every
    /// point except NCV T4 requested. Only the file name, and so the start offset read from it,
    /// changes between passes. The returned TimingResult is not kept.
    /// </summary>
    public void RunAnalysis()
    {
        string text = "checkValve";
        // The offset is the file's two-byte code times a configured factor, truncated to int; a
        // missing file gives code 0 and so offset 0.
        int num = (int)(ReadFileCode(text) * ResourceAccessor.GetDouble(28));
        ComputeTimePoints(UtilityHelpers.LoadSignalFromFile(text, "_"), AppConfig.ReadSampleTime(), ResourceAccessor.GetInt(276), num, ResourceAccessor.GetDouble(29), AppConfig.ReadRiseThreshold(), AppConfig.ReadDropThreshold(), false, true, true, true, false);
        text = "Starting_Datain";
        num = (int)(ReadFileCode(text) * ResourceAccessor.GetDouble(28));
        ComputeTimePoints(UtilityHelpers.LoadSignalFromFile(text, "_"), AppConfig.ReadSampleTime(), ResourceAccessor.GetInt(276), num, ResourceAccessor.GetDouble(29), AppConfig.ReadRiseThreshold(), AppConfig.ReadDropThreshold(), false, true, true, true, false);
    }

    public void RunDefaultAnalysis()
    {
        // Passes a literal test name with offset 0; the integer time it returns is not kept.
        ComputeInrushTime("SyncDataIn", "FinalValve", 0);
    }

    public TimingResult BuildPointResult(string path, InjectorConfigLoader.TestRecord record)
    {
        TimingResult result = default(TimingResult);
        InjectorConfigLoader.TestRecord[] array = InjectorConfigLoader.GetTestRecords();
        int num = (int)(ReadFileCode(path) * ResourceAccessor.GetDouble(28));
        int sCV_PressureThreshold = record.SCV_PressureThreshold;
        int nCV_PressureThreshold = record.NCV_PressureThreshold;
        bool pressCheck = false;
        bool isT3T4 = false;
        bool isAllineament = false;
        bool isAllineamentT3T4 = false;
        // Each keyword is tested independently with a case-sensitive Contains, so one description
        // can request several points: "Pned" requests SCV T3, "Pspun" SCV T4, "Pcoriv" NCV T3 and
        // "Prun_" NCV T4.
        if (record.Description.Contains("Pned"))
        {
            pressCheck = true;
        }

        if (record.Description.Contains("Pspun"))
        {
            isT3T4 = true;
        }

        if (record.Description.Contains("Pcoriv"))
        {
            isAllineament = true;
        }

        if (record.Description.Contains("Prun_"))
        {
            isAllineamentT3T4 = true;
        }

        bool flag = false;
        // A match between the injector model and a resource string turns on alignment mode, in
        // which the compute methods ignore the per-point flags.
        if (InjectorConfigLoader.GetInjector().Model == StringResources.GetString(6346))
        {
            flag = true;
        }

        // A configured rise threshold of exactly 0 selects the fixed-threshold method with the
        // record's pressure thresholds; any other value selects the range method, which takes all
        // its thresholds from configuration.
        if (AppConfig.ReadRiseThreshold() == 0)
        {
            result = ComputeTimePoints(UtilityHelpers.LoadSignalFromFile(path, "Gain1"), AppConfig.ReadSampleTime(), record.COIL1_OpeningTime, num, record.COIL2_OpeningTime, sCV_PressureThreshold, nCV_PressureThreshold, flag, pressCheck, isT3T4, isAllineament, isAllineamentT3T4);
        }
        else
        {
            result = ComputeTimePointsWithRange(UtilityHelpers.LoadSignalFromFile(path, "Gain1"), AppConfig.ReadSampleTime(), record.COIL1_OpeningTime, num, record.COIL2_OpeningTime, AppConfig.ReadRangeRiseThreshold(), AppConfig.ReadRangeDropThreshold(), AppConfig.ReadRangeAuxThreshold(), AppConfig.ReadRangeLowThreshold(), flag, pressCheck, isT3T4, isAllineament, isAllineamentT3T4);
        }
        return result;
    }

    /// <summary>
    /// Each point is a crossing index times sampleTime minus a point-specific offset. result starts
    /// as default, so any point that is not requested or not found stays 0. Enumerable.Min and Max
    /// throw on an empty sample array.
    /// </summary>
    public TimingResult ComputeTimePoints(double[] samples, double sampleTime, int coil1OpeningTime, double startOffset, double coil2OpeningTime, int riseThreshold, int dropThreshold, bool alignmentMode, bool computeScvT3, bool computeScvT4, bool computeNcvT3, bool computeNcvT4)
	{
		TimingResult result = default(TimingResult);
		bool found = false;
		int i = 0;
		int secondIndex = 0;
		double maxValue = 0.0;
		int minValue = 0;
		double dropLevel = 0.0;
		double riseLevel = 0.0;

		if (!alignmentMode)
		{
			//NCV t4
			if (computeNcvT4)
			{
				found = false;
				// When NCV T4 is requested, it is the only point computed. From the first sample
				// equal to the maximum, the search walks backward to the nearest sample at or
				// below max minus dropThreshold. Index 0 is never tested. Example: max 500 at
				// index 40 and dropThreshold 100 give a level of 400; if sample 25 is 390 and
				// samples 26 to 40 are above 400, then i is 25.
				maxValue = Enumerable.Max(samples);
				for (i = 0; i < samples.Length; i++)
				{
					if (samples[i] == maxValue)
					{
						found = true;
						break;
					}
				}
				dropLevel = maxValue - dropThreshold;
				if (found)
				{
					found = false;
					for (; i > 0; i--)
					{
						if (samples[i] <= dropLevel)
						{
							found = true;
							break;
						}
					}
				}

				if (found)
				{
					result.NcvTime4 = i * sampleTime - (coil2OpeningTime + startOffset);
				}
				return result;
			}

			//SCV
			minValue = (int)Enumerable.Min(samples);
			// The minimum is truncated to int before riseThreshold is added, so a minimum of 12.7
			// and a threshold of 30 give a level of 42. This level is computed even without SCV T3
			// because SCV T4 reuses it.
			riseLevel = riseThreshold + minValue; //how much to add for local minimum
			if (computeScvT3)
			{
				// ScvTime3 is the first sample at or above the rise level, timed from the start of
				// the signal with no offset subtracted.
				for (i = 0; i < samples.Length; i++)
				{
					if (samples[i] >= riseLevel)
					{
						found = true;
						break;
					}
				}

				if (found)
				{
					result.ScvTime3 = i * sampleTime;
				}
			}

			//NCV t3
			if (computeNcvT3)
			{
				// NcvTime3 is the first sample at or below max minus dropThreshold, searched
				// forward from the peak, less startOffset.
				maxValue = Enumerable.Max(samples);
				dropLevel = maxValue - dropThreshold;
				for (i = 0; i < samples.Length; i++)
				{
					if (samples[i] == maxValue)
					{
						found = true;
						break;
					}
				}

				if (found)
				{
					found = false;
					for (; i < samples.Length; i++)
					{
						if (samples[i] <= dropLevel)
						{
							found = true;
							break;
						}
					}
				}

				if (found)
				{
					result.NcvTime3 = i * sampleTime - startOffset;
				}
			}

			if (computeScvT4)
			{
				// Splits the signal at its midpoint: indexes 0 through Length/2 go into val_tmpT3
				// and the rest into val_tmpT4. For 10 samples, val_tmpT3 holds 0 to 5 (length 6)
				// and val_tmpT4 holds 6 to 9, leaving secondIndex at 4.
				double[] val_tmpT3 = new double[samples.Length / 2 + 1];
				double[] val_tmpT4 = new double[samples.Length / 2 + 1];
				for (i = 0; i < samples.Length; i++)
				{
					if (i <= samples.Length / 2)
					{
						val_tmpT3[i] = samples[i];
					}
					else
					{
						val_tmpT4[secondIndex] = samples[i];
						secondIndex++;
					}
				}
				found = false;
				// Only the filled part of val_tmpT4 is searched; its trailing slots stay 0 and
				// would otherwise match any non-negative level.
				for (i = 0; i < secondIndex; i++)
				{
					if (val_tmpT4[i] <= riseLevel)
					{
						found = true;
						break;
					}
				}

				if (found)
				{
					// Adding val_tmpT3.Length maps the second-half index back onto the whole
					// signal, so with 10 samples, i = 2 is sample 8; coil1OpeningTime is then
					// subtracted.
					result.ScvTime4 = (val_tmpT3.Length + i) * sampleTime - coil1OpeningTime;
				}
			}
			return result;
		}

		//allineamento
		minValue = (int)Enumerable.Min(samples);
		// In alignment mode both SCV points are computed. SCV T4 is the first sample at or below
		// the rise level found forward from the peak, and both NCV fields are forced to 0.
		riseLevel = riseThreshold + minValue;
		for (i = 0; i < samples.Length; i++)
		{
			if (samples[i] >= riseLevel)
			{
				found = true;
				break;
			}
		}

		if (found)
		{
			result.ScvTime3 = i * sampleTime;
		}

		maxValue = Enumerable.Max(samples);
		for (i = 0; i < samples.Length; i++)
		{
			if (samples[i] == maxValue)
			{
				found = true;
				break;
			}
		}
		if (found)
		{
			found = false;
			for (; i < samples.Length; i++)
			{
				if (samples[i] <= riseLevel)
				{
					found = true;
					break;
				}
			}
		}

		if (found)
		{
			result.ScvTime4 = i * sampleTime - coil1OpeningTime;
		}

		// Rounding to two decimals happens only in alignment mode; the other branches return
		// unrounded times.
		result.ScvTime3 = Math.Round(result.ScvTime3, 2);
		result.ScvTime4 = Math.Round(result.ScvTime4, 2);
		result.NcvTime3 = 0.0;
		result.NcvTime4 = 0.0;
		return result;
	}

    /// <summary>
    /// Follows the same branch layout as ComputeTimePoints and logs each computed point at debug
    /// level. NCV T4 uses a drop proportional to the maximum, SCV T3 and NCV T3 search only a
    /// fixed-length prefix of the signal, and SCV T4 compares against the absolute lowThreshold.
    /// </summary>
    public TimingResult ComputeTimePointsWithRange(double[] samples, double sampleTime, int coil1OpeningTime, double startOffset, double coil2OpeningTime, int riseThreshold, int dropThreshold, int auxThreshold, int lowThreshold, bool alignmentMode, bool computeScvT3, bool computeScvT4, bool computeNcvT3, bool computeNcvT4)
	{
		TimingResult result = default(TimingResult);
		bool found = false;
		int i = 0;
		int secondIndex = 0;
		double maxValue = 0.0;
		int minValue = 0;

		if (!alignmentMode)
		{
			if (computeNcvT4)//NCV
			{
				found = false;
				maxValue = Enumerable.Max(samples);
				for (i = 0; i < samples.Length; i++)
				{
					if (samples[i] == maxValue)
					{
						found = true;
						break;
					}
				}
				// The level is the maximum reduced by a configured fraction of itself; for
				// instance, maximum 800 and a fraction of 0.25 would give 600.
				double noiseLevel = maxValue - maxValue * ResourceAccessor.GetDouble(30);
				if (found)
				{
					found = false;
					for (; i > 0; i--)
					{
						if (samples[i] <= noiseLevel)
						{
							found = true;
							break;
						}
					}
				}
				if (found)
				{
					result.NcvTime4 = i * sampleTime - (coil2OpeningTime + startOffset);
				}
				MainWindow.PrintLogDebug("Dia noise Apertura begin est: " + result.NcvTime4.ToString());
				return result;
			}

			if (computeScvT3)//SCV
			{
				// Only a configured number of leading samples is searched; Array.Copy throws if
				// samples is shorter than that count, and nothing here catches it.
				double[] frontSamples = new double[ResourceAccessor.GetInt(277)];
				Array.Copy(samples, 0, frontSamples, 0, ResourceAccessor.GetInt(277));
				minValue = (int)Enumerable.Min(frontSamples);
				double riseLevel = riseThreshold + minValue;
				for (i = 0; i < frontSamples.Length; i++)
				{
					if (frontSamples[i] >= riseLevel)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					result.ScvTime3 = i * sampleTime;
				}
				MainWindow.PrintLogDebug("Dia noise Apertura begin front: " + result.ScvTime3.ToString());
			}

			if (computeNcvT3)
			{
				// The NCV T3 window is also a prefix from index 0 with its own configured length,
				// so both the peak and the drop must fall inside it.
				double[] backSamples = new double[ResourceAccessor.GetInt(278)];
				Array.Copy(samples, 0, backSamples, 0, ResourceAccessor.GetInt(278));
				maxValue = Enumerable.Max(backSamples);
				double dropLevel = maxValue - dropThreshold;
				for (i = 0; i < backSamples.Length; i++)
				{
					if (backSamples[i] == maxValue)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					found = false;
					for (; i < backSamples.Length; i++)
					{
						if (backSamples[i] <= dropLevel)
						{
							found = true;
							break;
						}
					}
				}
				if (found)
				{
					result.NcvTime3 = i * sampleTime - startOffset;
				}
				MainWindow.PrintLogDebug("Dia noise Apertura begin back: " + result.NcvTime3.ToString());
			}

			if (!computeScvT4)
			{
				return result;
			}

			//allineamento T3T4
			double[] val2 = new double[samples.Length / 2 + 1];
			double[] val3 = new double[samples.Length / 2 + 1];
			for (i = 0; i < samples.Length; i++)
			{
				if (i <= samples.Length / 2)
				{
					val2[i] = samples[i];
				}
				else
				{
					val3[secondIndex] = samples[i];
					secondIndex++;
				}
			}
			found = false;
			for (i = 0; i < secondIndex; i++)
			{
				// The second half is compared with the absolute lowThreshold, not a level relative
				// to the minimum.
				if (val3[i] <= lowThreshold)
				{
					found = true;
					break;
				}
			}
			if (found)
			{
				result.ScvTime4 = (val2.Length + i) * sampleTime - coil1OpeningTime;
			}
			MainWindow.PrintLogDebug("Press Fill noise allign. T3T4 front: " + result.ScvTime4.ToString());
			return result;
		}

		minValue = (int)Enumerable.Min(samples);
		// Alignment mode reads its rise threshold from configuration instead of the riseThreshold
		// argument, and it ends SCV T4 at lowThreshold.
		double alignLevel = AppConfig.ReadRiseThreshold() + minValue;
		for (i = 0; i < samples.Length; i++)
		{
			if (samples[i] >= alignLevel)
			{
				found = true;
				break;
			}
		}
		if (found)
		{
			result.ScvTime3 = i * sampleTime;
		}

		maxValue = Enumerable.Max(samples);
		for (i = 0; i < samples.Length; i++)
		{
			if (samples[i] == maxValue)
			{
				found = true;
				break;
			}
		}
		if (found)
		{
			found = false;
			for (; i < samples.Length; i++)
			{
				if (samples[i] <= lowThreshold)
				{
					found = true;
					break;
				}
			}
		}
		if (found)
		{
			result.ScvTime4 = i * sampleTime - coil1OpeningTime;
		}
		result.ScvTime3 = Math.Round(result.ScvTime3, 2);
		result.ScvTime4 = Math.Round(result.ScvTime4, 2);
		result.NcvTime3 = 0.0;
		result.NcvTime4 = 0.0;
		return result;
	}

    /// <summary>
    /// Reads the low byte first and the high byte second, and combines them as high times a
    /// configured multiplier plus low; bytes 16 then 2 with multiplier M give 2*M + 16. A missing
    /// file returns 0, and a file shorter than two bytes makes ReadByte throw EndOfStreamException
    /// to the caller.
    /// </summary>
    public int ReadFileCode(string path)
	{
		int num = 0;
		if (File.Exists(path))
		{
			using BinaryReader binaryReader = new BinaryReader(File.OpenRead(path));
			_ = binaryReader.BaseStream.Length;
			byte low = binaryReader.ReadByte();
			byte high = binaryReader.ReadByte();
			binaryReader.Close();
			num = high * ResourceAccessor.GetInt(13) + low;
		}
		return num;
	}

	/// <summary>
	/// Each branch finds a sample index num2 and sets flag on success; the time is that index times
	/// the sample time, truncated to int. Any exception is logged and the method returns 0.
	/// </summary>
	public int ComputeInrushTime(string testName, string filePath, int timeOffset)
	{
		int num = 0;
		int num2 = 0;
		bool flag = false;
		try
		{
			if (testName == StringResources.GetString(766))
			{
				// Keeps the samples before the first maximum and drops a configured number of
				// leading samples. It then differentiates and filters them, and takes the first
				// minimum of the result. If the maximum lies inside the dropped samples, the
				// trimmed length is negative, the allocation throws, and the catch returns 0.
				double[] data = UtilityHelpers.LoadSmoothedData(filePath, ".Scan.");
				double maxValue = Enumerable.Max(data);
				for (int i = 0; i < data.Length; i++)
				{
					if (data[i] == maxValue)
					{
						num2 = i;
						break;
					}
				}
				double[] rising = new double[num2];
				for (int i = 0; i < num2; i++)
				{
					rising[i] = data[i];
				}
				double[] trimmed = new double[rising.Length - ResourceAccessor.GetInt(61)];
				Array.Copy(rising, ResourceAccessor.GetInt(61), trimmed, 0, trimmed.Length);
				double[] array = UtilityHelpers.ComputeDifferences(trimmed);

				// An N9 containing "DBH_3.1" selects a different filter setting and adds an extra
				// configured shift to the index.
				if (InjectorConfigLoader.GetInjector().N9.Contains("DBH_3.1"))
				{
					array = UtilityHelpers.FilterSignalDoubles(ResourceAccessor.GetDouble(22), ResourceAccessor.GetDouble(31), 0, ResourceAccessor.GetInt(15), array);
					double num3 = Enumerable.Min(array);
					for (int num4 = 0; num4 < array.Length; num4++)
					{
						if (array[num4] == num3)
						{
							flag = true;
							num2 = num4 + ResourceAccessor.GetInt(61) + ResourceAccessor.GetInt(46);
							break;
						}
					}
				}
				else
				{
					array = UtilityHelpers.FilterSignalDoubles(ResourceAccessor.GetDouble(22), ResourceAccessor.GetDouble(4), 0, ResourceAccessor.GetInt(15), array);
					double num5 = Enumerable.Min(array);
					for (int i_IndexValve = 0; i_IndexValve < array.Length; i_IndexValve++)
					{
						if (array[i_IndexValve] == num5)
						{
							flag = true;
							num2 = i_IndexValve + ResourceAccessor.GetInt(61);
							break;
						}
					}
				}
			}
			else if (testName == StringResources.GetString(715) || testName == StringResources.GetString(704) || testName == StringResources.GetString(732))
			{
				// The window starts at tslopeup and spans tinrush2 minus a configured count, both
				// in time units, converted to samples. Example: tslopeup 2, tinrush2 5, count 1
				// and sample time 0.5 give start 4 and length 12 - 4 = 8. The first minimum is
				// returned as an absolute index.
				double[] source = UtilityHelpers.LoadSmoothedDataWithWindow(filePath, ".Scan.", ResourceAccessor.GetInt(7));
				InjectorConfigLoader.InjectionParameters[] array3 = new InjectorConfigLoader.InjectionParameters[2];
				array3[0] = InjectorConfigLoader.GetInjectionParameters(0);
				double sampleTime = AppConfig.ReadSampleTime();
				int num4 = (int)(array3[0].tslopeup / sampleTime);
				double[] array4 = new double[(int)((array3[0].tslopeup + (array3[0].tinrush2 - ResourceAccessor.GetInt(61))) / sampleTime) - num4];
				for (int j = 0; j < array4.Length; j++)
				{
					array4[j] = source[j + num4];
				}
				double num5 = Enumerable.Min(array4);
				int k = 0;
				for (; k < array4.Length; k++)
				{
					if (array4[k] == num5)
					{
						flag = true;
						break;
					}
				}
				num2 = k + num4;
			}
			else if (testName == "Check")
			{
				double[] source2 = UtilityHelpers.LoadSignalFromFile(filePath, "Datain");
				InjectorConfigLoader.InjectionParameters[] array7 = new InjectorConfigLoader.InjectionParameters[2];
				array7[0] = InjectorConfigLoader.GetInjectionParameters(0);
				double sampleTime = AppConfig.ReadSampleTime();
				int num4 = (int)(array7[0].tslopeup / sampleTime);
				// Here the configured count is subtracted after conversion to samples, so the same
				// example gives 14 - 1 - 4 = 9 samples.
				double[] array8 = new double[(int)((array7[0].tslopeup + array7[0].tinrush2) / sampleTime) - ResourceAccessor.GetInt(7) - num4];
				for (int j = 0; j < array8.Length; j++)
				{
					array8[j] = source2[j + num4];
				}
				double num5 = Enumerable.Min(array8);
				int k = 0;
				for (; k < array8.Length; k++)
				{
					if (array8[k] == num5)
					{
						flag = true;
						break;
					}
				}
				num2 = k + num4;
			}
			else if (testName == StringResources.GetString(547))
			{
				using BinaryReader binaryReader = new BinaryReader(File.Open(filePath, FileMode.Open));
				int length = (int)binaryReader.BaseStream.Length;
				binaryReader.ReadByte();
				binaryReader.ReadByte();
				byte[] bytes = binaryReader.ReadBytes(length - 2);
				binaryReader.Close();
				InjectorConfigLoader.InjectionParameters[] parameters = new InjectorConfigLoader.InjectionParameters[2];
				parameters[0] = InjectorConfigLoader.GetInjectionParameters(0);
				double sampleTime = AppConfig.ReadSampleTime();
				// The window runs from tslopeup + tinrush1 to tslopeup + tinrush1 + tinrush2,
				// converted to samples.
				int start = (int)((parameters[0].tslopeup + parameters[0].tinrush1) / sampleTime);
				double[] segment = new double[(int)((parameters[0].tslopeup + parameters[0].tinrush1 + parameters[0].tinrush2) / sampleTime) - start];
				for (int j = 0; j < segment.Length; j++)
				{
					segment[j] = bytes[j + start];
				}
				// Steps through the window with a configured stride and stops at the first stepped
				// sample higher than the previous one. If none rises, flag stays false and the
				// result is 0.
				double previous = segment[0];
				int k = ResourceAccessor.GetInt(15);
				for (; k < segment.Length; k += ResourceAccessor.GetInt(15))
				{
					if (segment[k] > previous)
					{
						flag = true;
						break;
					}
					previous = segment[k];
				}
				num2 = k + start;
			}

			if (flag)
			{
				// Truncation follows the multiplication, so index 37 with sample time 0.5 gives
				// 18.
				num = (int)(AppConfig.ReadSampleTime() * num2);
			}
			// timeOffset is added only to a nonzero time that also differs from a configured
			// value.
			if (num != 0 && num != ResourceAccessor.GetInt(170))
			{
				num += timeOffset;
			}
		}
		catch (Exception ex)
		{
			MainWindow.PrintLogError("Error analisi " + testName + " : " + ex.Message);
		}
		return num;
	}

	public int CalculateFlowRate(string path, int index)
	{
		double[] array = UtilityHelpers.LoadSignalFromFile(path, "Gain1");
		double num = Enumerable.Max(array);
		// The peak raw reading is converted to pressure as (max - zero) * scale + offset; for
		// example, 1000, 200, 0.5 and 10 give 410.
		double num2 = (Enumerable.Max(array) - AppConfig.ReadPressureAdcZero()) * AppConfig.ReadPressureScale() + AppConfig.ReadPressureOffset();
		double pumpDiameter = InjectorConfigLoader.GetInjector().PumpDiameter;
		// The pressure is divided by a configured constant times the squared pump diameter,
		// scaled, and truncated to int.
		return (int)(num2 / (ResourceAccessor.GetDouble(32) * (pumpDiameter * pumpDiameter)) * ResourceAccessor.GetDouble(33));
	}

	/// <summary>
	/// Read from resources once when the class is initialised, not on each call.
	/// </summary>
	public static float K8bit = ResourceAccessor.GetFloat(1);
	public static float K12bit = ResourceAccessor.GetFloat(2);
	public const float OFFSET_LOADCELL = 3.3f;

	/// <summary>
	/// Both lists stay null until SetResultLists supplies them.
	/// </summary>
	private List<NamedValue> my_lstresValve;
	private List<NamedTime> my_lstresT3T4;

	/// <summary>
	/// A field left at 0 means the point was not requested or not found, or that its offset
	/// cancelled the crossing time.
	/// </summary>
	public struct TimingResult
	{
		public double ScvTime3;
		public double ScvTime4;
		public double NcvTime3;
		public double NcvTime4;
	}

	public struct NamedTime
	{
		public string name;
		public double time;
	}

	public struct NamedValue
	{
		public string name;
		public int value;
	}
}
