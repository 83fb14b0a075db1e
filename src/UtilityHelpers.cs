/*
 * Gathers unrelated static helpers: hex formatting, time lookup over HTTP and raw TCP, a WMI
 * property read, IPC message posting, random bytes, XML round-tripping, marker-based substring
 * extraction, byte-array comparison, binary signal loading with smoothing or FIR low-pass
 * filtering, forward differences, and lookups for WPF DataGrid rows and cells. The file loaders
 * share one layout rule: they skip two leading bytes and read the file length minus
 * ResourceAccessor.GetInt(4) bytes. The loaded bytes then go either to a MathNet MovingAverage or
 * to one of the FilterSignal methods, which trim the leading low output. LoadSignalFromFile picks
 * the filter settings from its opt string before calling FilterSignalBytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using MathNet.Filtering.FIR;
using Microsoft.Win32;
using MathNet.Filtering;
using MathNet.Numerics.Statistics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Ipc600;

static partial class UtilityHelpers
{
	/// <summary>
	/// With useFormat, each byte goes through a resource format string, and the builder is presized
	/// to GetInt(4) characters per byte. Otherwise BitConverter.ToString output has a
	/// resource-string separator removed.
	/// </summary>
	public static string ToHexString(byte[] bytes, bool useFormat)
	{
		if (useFormat)
		{
			StringBuilder builder = new StringBuilder(bytes.Length * ResourceAccessor.GetInt(4));
			for (int i = ResourceAccessor.GetInt(0); i < bytes.Length; i += ResourceAccessor.GetInt(1))
			{
				builder.AppendFormat(StringResources.GetString(797), bytes[i]);
			}
			return builder.ToString();
		}
		return BitConverter.ToString(bytes).Replace(StringResources.GetString(789), "");
	}

	/// <summary>
	/// The fallback value is parsed from a resource string with Convert.ToDateTime under the
	/// current culture. A failure in the request, a missing header or a parse mismatch is swallowed
	/// by the empty catch, and the fallback is returned.
	/// </summary>
	public static DateTime GetNetworkTime()
	{
		DateTime networkTime = Convert.ToDateTime(StringResources.GetString(791));
		try
		{
			using WebResponse response = ((HttpWebRequest)WebRequest.Create(StringResources.GetString(878))).GetResponse();
			// ParseExact needs the header to match the resource format exactly. The DateTimeStyles
			// value is cast from ResourceAccessor.GetInt(93).
			networkTime = DateTime.ParseExact(response.Headers[StringResources.GetString(841)], StringResources.GetString(844), CultureInfo.InvariantCulture.DateTimeFormat, (DateTimeStyles)ResourceAccessor.GetInt(93));
		}
		catch
		{
		}
		return networkTime;
	}

	/// <summary>
	/// The host array has GetInt(15) slots but only five are assigned, and the rest stay null.
	/// Hosts are shuffled by ordering on a random key, and each is tried in turn until one gives an
	/// accepted reply. A null host makes the TcpClient constructor throw, and the empty catch turns
	/// that into a skip. When no host answers usefully, the resource-string fallback is returned.
	/// </summary>
	public static DateTime GetTimeFromTcpServers()
	{
		DateTime result = Convert.ToDateTime(StringResources.GetString(7340));
		string[] source = new string[ResourceAccessor.GetInt(15)];
		source[ResourceAccessor.GetInt(0)] = StringResources.GetString(7335);
		source[ResourceAccessor.GetInt(1)] = StringResources.GetString(7305);
		source[ResourceAccessor.GetInt(4)] = StringResources.GetString(7323);
		source[ResourceAccessor.GetInt(9)] = StringResources.GetString(7407);
		source[ResourceAccessor.GetInt(10)] = StringResources.GetString(7409);
		Random random = new Random();
		foreach (string item in source.OrderBy((string _) => random.NextDouble()).Take(ResourceAccessor.GetInt(15)))
		{
			try
			{
				string text = string.Empty;
				NetworkStream stream = new TcpClient(item, ResourceAccessor.GetInt(23)).GetStream();
				using (StreamReader streamReader = new StreamReader(stream))
				{
					// ReadToEnd returns only once the server closes the connection, so this relies
					// on servers that send one reply and hang up.
					text = streamReader.ReadToEnd();
				}
				if (string.IsNullOrEmpty(text))
				{
					continue;
				}
				string[] array = text.Split((char)ResourceAccessor.GetInt(51));
				// A reply is accepted only when it splits into at least GetInt(17) fields and
				// field GetInt(15) equals the resource marker. Otherwise the loop moves on to the
				// next host.
				if (array.Length >= ResourceAccessor.GetInt(17) && array[ResourceAccessor.GetInt(15)] == StringResources.GetString(7375))
				{
					string[] array2 = array[ResourceAccessor.GetInt(1)].Split((char)ResourceAccessor.GetInt(69));
					string[] array3 = array[ResourceAccessor.GetInt(4)].Split((char)ResourceAccessor.GetInt(16));
					// The date field is split into year, month and day, the time field into hour,
					// minute and second, and GetInt(265) is added to the year. A malformed number
					// throws and the catch skips that host.
					DateTime dateTime = new DateTime(Convert.ToInt32(array2[ResourceAccessor.GetInt(0)]) + ResourceAccessor.GetInt(265), Convert.ToInt32(array2[ResourceAccessor.GetInt(1)]), Convert.ToInt32(array2[ResourceAccessor.GetInt(4)]), Convert.ToInt32(array3[ResourceAccessor.GetInt(0)]), Convert.ToInt32(array3[ResourceAccessor.GetInt(1)]), Convert.ToInt32(array3[ResourceAccessor.GetInt(4)]));
					// The constructed DateTime has Kind Unspecified, and ToLocalTime treats that
					// as UTC, so the server's fields are read as UTC.
					result = dateTime.ToLocalTime();
					return result;
				}
			}
			catch
			{
			}
		}
		return result;
	}

	/// <summary>
	/// Runs a resource-string WMI query and reads one named property from the first result only,
	/// because the loop breaks after one item. An empty result set returns string.Empty.
	/// </summary>
	public static string GetWmiPropertyValue()
	{
		string empty = string.Empty;
		using ManagementObjectSearcher searcher = new ManagementObjectSearcher(StringResources.GetString(7361));
		using ManagementObjectCollection results = searcher.Get();
		foreach (ManagementBaseObject item in results)
		{
			empty = (string)((ManagementObject)item)[StringResources.GetString(7215)];
			item.Dispose();
			break;
		}
		return empty;
	}

	/// <summary>
	/// Packs the id and payload into a ThMessage and queues it for the given thread id through a
	/// MessageQueues object created for this call.
	/// </summary>
	public static void SendIpcMessage(int thread_id, int message_id, object message_string)
	{
		ThMessage thMessage = default(ThMessage);
		thMessage.id_message = message_id;
		thMessage.message = message_string;
		new MessageQueues().EnqueueMessage(thMessage, thread_id);
	}

	/// <summary>
	/// length counts random bytes, not output characters; Base64 gives 4 characters per started 3
	/// bytes, so 16 bytes become 24 characters.
	/// </summary>
	public static string GenerateRandomBase64(int length)
	{
		byte[] array = new byte[length];
		using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
		{
			generator.GetBytes(array);
		}
		return Convert.ToBase64String(array);
	}

	/// <summary>
	/// Same generator as GenerateRandomBase64, but the raw bytes are returned.
	/// </summary>
	public static byte[] GenerateRandomBytes(int length)
	{
		byte[] array = new byte[length];
		using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
		{
			generator.GetBytes(array);
		}
		return array;
	}

	/// <summary>
	/// Serializes to memory, then reloads the result into an XmlDocument and returns its InnerXml.
	/// A null obj throws at GetType.
	/// </summary>
	public static string SerializeToXml(object obj)
	{
		XmlDocument xmlDocument = new XmlDocument();
		XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
		using (MemoryStream memoryStream = new MemoryStream())
		{
			xmlSerializer.Serialize(memoryStream, obj);
			// The stream must be rewound before Load, because reading from the end after Serialize
			// would find no root element.
			memoryStream.Position = ResourceAccessor.GetInt(0);
			xmlDocument.Load(memoryStream);
			return xmlDocument.InnerXml;
		}
	}

	/// <summary>
	/// Exceptions from parsing or deserialization propagate to the caller, unlike
	/// TryDeserializeXml. The result is typed object, so callers cast it themselves.
	/// </summary>
	public static object DeserializeXml<T>(string xml)
	{
		object val;
		using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
		{
			val = new XmlSerializer(typeof(T)).Deserialize(xmlReader);
		}
		return val;
	}

	/// <summary>
	/// Any exception yields default(T), so a failed parse and a real default value look the same.
	/// The finally block closes both readers on every path.
	/// </summary>
	public static T TryDeserializeXml<T>(string xml)
	{
		T val = default(T);
		StringReader stringReader = null;
		XmlTextReader xmlTextReader = null;
		try
		{
			stringReader = new StringReader(xml);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			xmlTextReader = new XmlTextReader(stringReader);
			// A null XmlResolver stops the reader from resolving external resources referenced by
			// the document while parsing.
			xmlTextReader.XmlResolver = null;
			return (T)xmlSerializer.Deserialize(xmlTextReader);
		}
		catch (Exception)
		{
			return val;
		}
		finally
		{
			if (xmlTextReader != null)
			{
				xmlTextReader.Close();
			}
			if (stringReader != null)
			{
				stringReader.Close();
			}
		}
	}

	public static string GetCurrencySymbol()
	{
		// The current region's ISO currency code, such as "USD", is wrapped between two copies of
		// the same resource string.
		return StringResources.GetString(7226) + RegionInfo.CurrentRegion.ISOCurrencySymbol + StringResources.GetString(7226);
	}

	/// <summary>
	/// This is a lazy iterator, so nothing runs, and a null input does not throw, until
	/// enumeration. Each begin marker is paired with the next end marker, and the search resumes
	/// after that end marker, so pairs never overlap. The sequence stops at the first begin that
	/// has no end after it. For "[x][y" with "[" and "]", "x" is yielded and then enumeration ends.
	/// </summary>
	public static IEnumerable<string> ExtractBetween(this string input, string begin, string end)
	{
		int start = input.IndexOf(begin, ResourceAccessor.GetInt(0));
		while (start >= ResourceAccessor.GetInt(0))
		{
			int contentStart = start + begin.Length;
			int finish = input.IndexOf(end, contentStart);
			if (finish < ResourceAccessor.GetInt(0))
			{
				yield break;
			}
			yield return input.Substring(contentStart, finish - contentStart);
			start = input.IndexOf(begin, finish + end.Length);
		}
	}

	public static bool ArraysEqual(byte[] value1, byte[] value2)
	{
		int num = value1.Length;
		int num2 = value2.Length;
		// Arrays of different lengths return at once without comparing contents. A null argument
		// throws at .Length.
		if (num != num2)
		{
			return ResourceAccessor.GetInt(0) != 0;
		}
		int i = ResourceAccessor.GetInt(0);
		while (true)
		{
			if (i < value1.Length)
			{
				byte b = value1[i];
				byte b2 = value2[i];
				if (b != b2)
				{
					// The first differing byte leaves the loop and reaches the final return;
					// finishing the loop without a mismatch returns the other value.
					break;
				}
				i += ResourceAccessor.GetInt(1);
				continue;
			}
			return ResourceAccessor.GetInt(1) != 0;
		}
		return ResourceAccessor.GetInt(0) != 0;
	}

	public static IEnumerable<string> MatchGroupValues(string input, string begin, string end)
	{
		// Regex.Escape makes metacharacters in the markers literal before they are put into the
		// resource pattern. Each match contributes group GetInt(1).
		string pattern = string.Format(StringResources.GetString(7228), Regex.Escape(begin), Regex.Escape(end));
		return from Match m in Regex.Matches(input, pattern, (RegexOptions)ResourceAccessor.GetInt(26))
			select m.Groups[ResourceAccessor.GetInt(1)].Value;
	}

	/// <summary>
	/// A missing file is logged and yields the small placeholder array. The first two bytes are
	/// skipped, and each remaining byte becomes a double. MathNet's MovingAverage yields one value
	/// per sample, and the first num2 / GetInt(9) averages are dropped, which shifts the curve
	/// earlier in time. Because result keeps the input length, its trailing positions remain zero.
	/// </summary>
	public static double[] LoadSmoothedData(string path, string opt)
	{
		double[] result = new double[ResourceAccessor.GetInt(1)];
		if (File.Exists(path))
		{
			using BinaryReader binaryReader = new BinaryReader(File.Open(path, (FileMode)ResourceAccessor.GetInt(9)));
			// The stream length is cast to int, so the read count is limited to int range.
			int num = (int)binaryReader.BaseStream.Length;
			binaryReader.ReadByte();
			binaryReader.ReadByte();
			byte[] array = binaryReader.ReadBytes(num - ResourceAccessor.GetInt(4));
			binaryReader.Close();
			double[] array2 = new double[array.Length];
			for (int i = ResourceAccessor.GetInt(0); i < array.Length; i += ResourceAccessor.GetInt(1))
			{
				array2[i] = array[i];
				array2[i] = Math.Round(array2[i], ResourceAccessor.GetInt(4));
			}
			int num2 = ResourceAccessor.GetInt(61);
			IEnumerable<double> source = array2.MovingAverage(num2);
			result = new double[array.Length];
			int num3 = ResourceAccessor.GetInt(0);
			int num4 = ResourceAccessor.GetInt(0);
			{
				foreach (double item in source)
				{
					if (num4 >= num2 / ResourceAccessor.GetInt(9))
					{
						result[num3] = Math.Round(item, ResourceAccessor.GetInt(4));
						num3 += ResourceAccessor.GetInt(1);
					}
					num4 += ResourceAccessor.GetInt(1);
				}
				return result;
			}
		}
		MainWindow.PrintLogDebug(StringResources.GetString(7176));
		return result;
	}

	/// <summary>
	/// Same pipeline as LoadSmoothedData, but the caller supplies the window ff_N, which also sets
	/// how many leading averages are dropped, and a different message is logged when the file is
	/// missing.
	/// </summary>
	public static double[] LoadSmoothedDataWithWindow(string path, string opt, int ff_N)
	{
		double[] result = new double[ResourceAccessor.GetInt(1)];
		if (File.Exists(path))
		{
			using BinaryReader binaryReader = new BinaryReader(File.Open(path, (FileMode)ResourceAccessor.GetInt(9)));
			int num = (int)binaryReader.BaseStream.Length;
			binaryReader.ReadByte();
			binaryReader.ReadByte();
			byte[] array = binaryReader.ReadBytes(num - ResourceAccessor.GetInt(4));
			binaryReader.Close();
			double[] array2 = new double[array.Length];
			for (int i = ResourceAccessor.GetInt(0); i < array.Length; i += ResourceAccessor.GetInt(1))
			{
				array2[i] = array[i];
				array2[i] = Math.Round(array2[i], ResourceAccessor.GetInt(4));
			}
			IEnumerable<double> source = array2.MovingAverage(ff_N);
			double[] array3 = new double[array.Length];
			int num3 = ResourceAccessor.GetInt(0);
			int num4 = ResourceAccessor.GetInt(0);
			{
				foreach (double item in source)
				{
					if (num4 >= ff_N / ResourceAccessor.GetInt(9))
					{
						array3[num3] = Math.Round(item, ResourceAccessor.GetInt(4));
						num3 += ResourceAccessor.GetInt(1);
					}
					num4 += ResourceAccessor.GetInt(1);
				}
				return array3;
			}
		}
		MainWindow.PrintLogDebug(StringResources.GetString(7187));
		return result;
	}

	/// <summary>
	/// Applies the same smoothing and leading trim to an in-memory series with a window of
	/// GetInt(15). The output has the input's length, with zeros where trimmed values would have
	/// been.
	/// </summary>
	public static double[] SmoothSeries(double[] _lineChartArray)
	{
		int ff_N = ResourceAccessor.GetInt(15);
		IEnumerable<double> source = _lineChartArray.MovingAverage(ff_N);
		double[] result2 = new double[_lineChartArray.Length];
		int num = ResourceAccessor.GetInt(0);
		int num2 = ResourceAccessor.GetInt(0);
		{
			foreach (double item in source)
			{
				if (num2 >= ff_N / ResourceAccessor.GetInt(9))
				{
					result2[num] = Math.Round(item, ResourceAccessor.GetInt(4));
					num += ResourceAccessor.GetInt(1);
				}
				num2 += ResourceAccessor.GetInt(1);
			}
			return result2;
		}
	}

	/// <summary>
	/// opt selects the filter settings: two values keep the default cutoff with threshold
	/// GetInt(15), a third uses GetDouble(4) with GetInt(1), and any other value uses GetDouble(4)
	/// with the smallest of the first GetInt(76) bytes. A missing file returns the placeholder
	/// array without logging.
	/// </summary>
	public static double[] LoadSignalFromFile(string path, string opt)
	{
		double[] array = new double[ResourceAccessor.GetInt(1)];
		if (File.Exists(path))
		{
			using BinaryReader binaryReader = new BinaryReader(File.Open(path, (FileMode)ResourceAccessor.GetInt(9)));
			int num = (int)binaryReader.BaseStream.Length;
			binaryReader.ReadByte();
			binaryReader.ReadByte();
			byte[] array2 = binaryReader.ReadBytes(num - ResourceAccessor.GetInt(4));
			binaryReader.Close();
			double cutOffFrequency = ResourceAccessor.GetDouble(25);
			int sampling_rate = ResourceAccessor.GetInt(0);
			int _Fmin = ResourceAccessor.GetInt(0);
			if (opt == StringResources.GetString(7290))
			{
				_Fmin = ResourceAccessor.GetInt(15);
			}
			else if (opt == StringResources.GetString(7294))
			{
				_Fmin = ResourceAccessor.GetInt(15);
			}
			else if (opt == StringResources.GetString(7287))
			{
				cutOffFrequency = ResourceAccessor.GetDouble(4);
				_Fmin = ResourceAccessor.GetInt(1);
			}
			else
			{
				cutOffFrequency = ResourceAccessor.GetDouble(4);
				int[] destinationArray = new int[ResourceAccessor.GetInt(76)];
				// Array.Copy widens each byte into the int array. A file shorter than GetInt(76)
				// bytes makes this call throw.
				Array.Copy(array2, ResourceAccessor.GetInt(0), destinationArray, ResourceAccessor.GetInt(0), ResourceAccessor.GetInt(76));
				_Fmin = destinationArray.Min();
			}
			// Arguments are forwarded by position, so the local cutOffFrequency lands in
			// FilterSignalBytes' second parameter, which is passed to FirCoefficients.LowPass in
			// that same slot.
			array = FilterSignalBytes(ResourceAccessor.GetDouble(24), cutOffFrequency, sampling_rate, _Fmin, array2);
			// For two opt values, every filtered sample below _Fmin is raised to _Fmin, which puts
			// a floor under the output.
			if (opt == StringResources.GetString(7244) || opt == StringResources.GetString(7235))
			{
				for (int i = ResourceAccessor.GetInt(0); i < array.Length; i += ResourceAccessor.GetInt(1))
				{
					if (array[i] < _Fmin)
					{
						array[i] = _Fmin;
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Uses the same fixed settings as the first two opt cases of LoadSignalFromFile, but filters
	/// data already in memory.
	/// </summary>
	public static double[] ApplyLowPassFilter(double[] d)
	{
		double cutOffFrequency = ResourceAccessor.GetDouble(25);
		int sampling_rate = ResourceAccessor.GetInt(0);
		int _Fmin = ResourceAccessor.GetInt(15);
		return FilterSignalDoubles(ResourceAccessor.GetDouble(24), cutOffFrequency, sampling_rate, _Fmin, d);
	}

	/// <summary>
	/// Applies the shared header skip and read length without any conversion. A missing file yields
	/// the placeholder array.
	/// </summary>
	public static byte[] LoadRawBytes(string path)
	{
		byte[] array = new byte[ResourceAccessor.GetInt(1)];
		if (File.Exists(path))
		{
			using BinaryReader binaryReader = new BinaryReader(File.Open(path, (FileMode)ResourceAccessor.GetInt(9)));
			int num = (int)binaryReader.BaseStream.Length;
			binaryReader.ReadByte();
			binaryReader.ReadByte();
			array = binaryReader.ReadBytes(num - ResourceAccessor.GetInt(4));
			binaryReader.Close();
		}
		return array;
	}

	/// <summary>
	/// Builds a new OnlineFirFilter on each call, so no filter state carries over between calls,
	/// and filters the whole signal in one batch. Output before the first sample that reaches
	/// _Fmin, such as the ramp while the filter's history fills, is dropped and the rest is shifted
	/// to the front. The tail keeps zeros so the result matches the input length. If no sample
	/// reaches _Fmin, the start index keeps its initial value.
	/// </summary>
	public static double[] FilterSignalBytes(double cutOffFrequency, double _Fsampling, int _Fmax, int _Fmin, byte[] inputSignal)
	{
		double[] array = new double[inputSignal.Length];
		OnlineFirFilter onlineFirFilter = new OnlineFirFilter(FirCoefficients.LowPass(cutOffFrequency, _Fsampling, _Fmax));
		int num = ResourceAccessor.GetInt(0);
		while (true)
		{
			if (num < inputSignal.Length)
			{
				array[num] = inputSignal[num];
				num += ResourceAccessor.GetInt(1);
				continue;
			}
			double[] array2 = onlineFirFilter.ProcessSamples(array.ToArray());
			double[] array3 = new double[inputSignal.Length];
			int num2 = ResourceAccessor.GetInt(0);
			for (int i = ResourceAccessor.GetInt(0); i < array2.Length; i += ResourceAccessor.GetInt(1))
			{
				if (array2[i] >= _Fmin)
				{
					num2 = i;
					break;
				}
			}
			int num3 = ResourceAccessor.GetInt(0);
			for (int j = num2; j < array2.Length; j += ResourceAccessor.GetInt(1))
			{
				array3[num3] = array2[j];
				num3 += ResourceAccessor.GetInt(1);
			}
			return array3;
		}
	}

	/// <summary>
	/// Same trim-after-filter logic as FilterSignalBytes, but for int samples.
	/// </summary>
	public static double[] FilterSignalInts(double cutOffFrequency, double _Fsampling, int _Fmax, int _Fmin, int[] inputSignal)
	{
		double[] array = new double[inputSignal.Length];
		OnlineFirFilter onlineFirFilter = new OnlineFirFilter(FirCoefficients.LowPass(cutOffFrequency, _Fsampling, _Fmax));
		int num = ResourceAccessor.GetInt(0);
		while (true)
		{
			if (num < inputSignal.Length)
			{
				array[num] = inputSignal[num];
				num += ResourceAccessor.GetInt(1);
				continue;
			}
			double[] array2 = onlineFirFilter.ProcessSamples(array.ToArray());
			double[] array3 = new double[inputSignal.Length];
			int num2 = ResourceAccessor.GetInt(0);
			for (int i = ResourceAccessor.GetInt(0); i < array2.Length; i += ResourceAccessor.GetInt(1))
			{
				if (array2[i] >= _Fmin)
				{
					num2 = i;
					break;
				}
			}
			int num3 = ResourceAccessor.GetInt(0);
			for (int j = num2; j < array2.Length; j += ResourceAccessor.GetInt(1))
			{
				array3[num3] = array2[j];
				num3 += ResourceAccessor.GetInt(1);
			}
			return array3;
		}
	}

	/// <summary>
	/// Same trim-after-filter logic as FilterSignalBytes, but for double samples.
	/// ApplyLowPassFilter uses it for in-memory series.
	/// </summary>
	public static double[] FilterSignalDoubles(double cutOffFrequency, double _Fsampling, int _Fmax, int _Fmin, double[] inputSignal)
	{
		double[] array = new double[inputSignal.Length];
		OnlineFirFilter onlineFirFilter = new OnlineFirFilter(FirCoefficients.LowPass(cutOffFrequency, _Fsampling, _Fmax));
		int num = ResourceAccessor.GetInt(0);
		while (true)
		{
			if (num < inputSignal.Length)
			{
				array[num] = inputSignal[num];
				num += ResourceAccessor.GetInt(1);
				continue;
			}
			double[] array2 = onlineFirFilter.ProcessSamples(array.ToArray());
			double[] array3 = new double[inputSignal.Length];
			int num2 = ResourceAccessor.GetInt(0);
			for (int i = ResourceAccessor.GetInt(0); i < array2.Length; i += ResourceAccessor.GetInt(1))
			{
				if (array2[i] >= _Fmin)
				{
					num2 = i;
					break;
				}
			}
			int num3 = ResourceAccessor.GetInt(0);
			for (int j = num2; j < array2.Length; j += ResourceAccessor.GetInt(1))
			{
				array3[num3] = array2[j];
				num3 += ResourceAccessor.GetInt(1);
			}
			return array3;
		}
	}

	/// <summary>
	/// Returns forward differences, where element i is d[i+1] - d[i], so the output is one element
	/// shorter than the input.
	/// </summary>
	public static double[] ComputeDifferences(double[] d)
	{
		double[] array = new double[d.Length - ResourceAccessor.GetInt(1)];
		int num = ResourceAccessor.GetInt(0);
		while (true)
		{
			if (num < d.Length - ResourceAccessor.GetInt(1))
			{
				array[num] = d[num + ResourceAccessor.GetInt(1)] - d[num];
				num += ResourceAccessor.GetInt(1);
				continue;
			}
			return array;
		}
	}

	/// <summary>
	/// With row virtualization, a row off screen may have no container yet. The grid is laid out
	/// and scrolled to the item, then the lookup is tried again, and it can still return null. An
	/// index outside Items throws.
	/// </summary>
	public static DataGridRow GetOrScrollToRow(this DataGrid dg, int index)
	{
		DataGridRow dataGridRow = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
		if (dataGridRow == null)
		{
			dg.UpdateLayout();
			dg.ScrollIntoView(dg.Items[index]);
			dataGridRow = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
		}
		return dataGridRow;
	}

	/// <summary>
	/// A null row gives null. When the row's cells presenter is not generated yet, the grid scrolls
	/// to that row and column and searches again. The cell at the column index is returned, or null
	/// if the presenter is still missing.
	/// </summary>
	public static DataGridCell GetCellOrScroll(this DataGrid grid, DataGridRow rowContainer, int column)
	{
		if (rowContainer != null)
		{
			DataGridCellsPresenter dataGridCellsPresenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
			if (dataGridCellsPresenter == null)
			{
				grid.ScrollIntoView(rowContainer, grid.Columns[column]);
				dataGridCellsPresenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
			}
			return (DataGridCell)dataGridCellsPresenter?.ItemContainerGenerator.ContainerFromIndex(column);
		}
		return null;
	}

	/// <summary>
	/// Searches depth-first: each child is tested, and then its own subtree is searched before the
	/// next sibling. The first match wins, and null is returned when no descendant is a T.
	/// </summary>
	public static T FindVisualChild<T>(Visual container) where T : class
	{
		T val = null;
		int count = VisualTreeHelper.GetChildrenCount(container);
		for (int num = ResourceAccessor.GetInt(0); num < count; num += ResourceAccessor.GetInt(1))
		{
			Visual visual = (Visual)VisualTreeHelper.GetChild(container, num);
			val = visual as T;
			if (val != null)
			{
				break;
			}
			val = FindVisualChild<T>(visual);
			if (val != null)
			{
				break;
			}
		}
		return val;
	}
}
