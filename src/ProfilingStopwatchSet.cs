using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Named stopwatches that add up the time spent in each sample.
/// </summary>
public static class ProfilingStopwatchSet
{
    public static readonly Dictionary<string, Stopwatch> Samples = new Dictionary<string, Stopwatch>();

    public static void StartRecordingAgainstSample(string SampleName)
    {
        if (!Samples.ContainsKey(SampleName))
            Samples[SampleName] = new Stopwatch();
        Samples[SampleName].Start();
    }

    public static void StopRecordingAgainstCurrentSample(string SampleName)
    {
        if (Samples.ContainsKey(SampleName))
            Samples[SampleName].Stop();
    }
}
