// Stand-in for MathNet.Filtering (not served by any registry here): only the members Ipc600 calls;
// a real windowed-sinc low-pass FIR design and a real streaming FIR filter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MathNet.Filtering
{
    // Ipc600 only imports this namespace; a namespace needs a type to exist.
    internal static class FilteringNamespace
    {
    }
}

namespace MathNet.Filtering.FIR
{
    public static class FirCoefficients
    {
        // Low-pass windowed-sinc (Blackman) with 2*halforder+1 taps and unity DC gain.
        // cutoff and samplingRate are in the same unit (e.g. Hz); halforder 0 picks ceil(samplingRate / cutoff).
        public static double[] LowPass(double samplingRate, double cutoff, int halforder = 0)
        {
            if (samplingRate <= 0 || cutoff <= 0 || cutoff >= samplingRate / 2)
                throw new ArgumentOutOfRangeException(nameof(cutoff), "cutoff must lie between 0 and samplingRate/2");
            if (halforder <= 0)
                halforder = (int)Math.Ceiling(samplingRate / cutoff);

            double fc = cutoff / samplingRate; // cycles per sample
            int n = 2 * halforder + 1;
            double[] h = new double[n];
            double sum = 0;
            for (int i = 0; i < n; i++)
            {
                int k = i - halforder;
                double sinc = k == 0 ? 2 * fc : Math.Sin(2 * Math.PI * fc * k) / (Math.PI * k);
                double w = 0.42 - 0.5 * Math.Cos(2 * Math.PI * i / (n - 1)) + 0.08 * Math.Cos(4 * Math.PI * i / (n - 1));
                h[i] = sinc * w;
                sum += h[i];
            }
            for (int i = 0; i < n; i++)
                h[i] /= sum;
            return h;
        }
    }

    // Direct-form FIR; the delay line is kept between calls.
    public class OnlineFirFilter
    {
        private readonly double[] coefficients;
        private readonly double[] buffer;
        private int offset;

        public OnlineFirFilter(IList<double> coefficients)
        {
            this.coefficients = coefficients.ToArray();
            buffer = new double[this.coefficients.Length];
        }

        public double ProcessSample(double sample)
        {
            offset = offset == 0 ? buffer.Length - 1 : offset - 1;
            buffer[offset] = sample;
            double acc = 0;
            int j = offset;
            for (int i = 0; i < coefficients.Length; i++)
            {
                acc += coefficients[i] * buffer[j];
                j++;
                if (j == buffer.Length)
                    j = 0;
            }
            return acc;
        }

        public double[] ProcessSamples(double[] samples)
        {
            double[] result = new double[samples.Length];
            for (int i = 0; i < samples.Length; i++)
                result[i] = ProcessSample(samples[i]);
            return result;
        }
    }
}
