using UnityEngine;

/// <summary>
/// Listens to the global audio output and analyzes the captured data.
/// </summary>
public sealed class MusicAnalyzer : MonoBehaviour
{
    /// <summary>
    /// Length of the sample, normalized and average buffers; one beat band per entry, so Beat
    /// reports band indices 0 to 31.
    /// </summary>
    public static readonly int SampleCount = 32;
    
    /// <summary>
    /// Represents a method that can be handle a detected beat.
    /// </summary>
    /// <param name="band">Index of the frequency band where the beat occured.</param>
    /// <param name="strength">The approximated strength of the detected beat. Manage the range yourself.</param>
    public delegate void BeatHandler(int band, float strength);
    
    /// <summary>
    /// Dispatched when a beat is detected.
    /// </summary>
    public event BeatHandler Beat;
    
    /// <summary>
    /// Write-only; the public field beatsEnabled below can also be set directly, for example from
    /// the inspector.
    /// </summary>
    public bool BeatsEnabled
    {
        set { this.beatsEnabled = value; }
    }
    
    /// <summary>
    /// <see cref="AudioListener.GetOutputData().
    /// </summary>
    public float[] Samples
    {
        get { return this.samples; }
    }
    
    /// <summary>
    /// <see cref="AudioListener.GetSpectrumData().
    /// </summary>
    public float[] Spectrum
    {
        get { return this.spectrum; }
    }
    
    /// <summary>
    /// <see cref="Samples" /> but every value will be in range -1.0f .. 1.0f only.
    /// </summary>
    public float[] NormalizedSamples
    {
        get { return this.normalizedSamples; }
    }
    
    /// <summary>
    /// The running averages work as an exponential moving average with weight 1/32 per frame:
    /// SampleWeight is 0.03125 and AverageWeight is 0.96875.
    /// </summary>
    private static readonly int HistoryLength = 32;
    private static readonly float SampleWeight = 1.0f / HistoryLength;
    private static readonly float AverageWeight = 1.0f - SampleWeight;
    
    /// <summary>
    /// A beat fires when the normalized sample divided by its running average reaches 16, so a band
    /// averaging 0.01 needs a normalized value of at least 0.16.
    /// </summary>
    private static readonly float BeatThreshold = 16.0f; // Indicate how big the beat has to be. The lower the more loose.
    private static readonly float ExpectedDeviation = 32.0f; // Higher reduces noise (but lower singal in noisy locations, little tweaking involved)
    
    public bool beatsEnabled = false;
    private float[] samples;
    private float[] normalizedSamples;
    private float[] averages;
    private float[] spectrum;
    private float[] spectrum2;
    
    public MusicAnalyzer()
    {
        this.samples = new float[MusicAnalyzer.SampleCount];
        this.normalizedSamples = new float[MusicAnalyzer.SampleCount];
        this.averages = new float[MusicAnalyzer.SampleCount];
        // The spectrum buffers hold 128 bins; GetSpectrumData expects a power-of-two length.
        this.spectrum = new float[128];
        this.spectrum2 = new float[128];
    }
    
    private void Awake()
    {
        // An empty handler is always attached, so Beat can be raised without a null check even
        // when no one has subscribed.
        this.Beat += delegate(int band, float strength) { return; };
    }

	private void Update ()
    {
        AudioListener.GetOutputData(this.samples, 0);
        short i;
        
        for (i = 0; i < MusicAnalyzer.SampleCount; ++i)
        {
            if (this.samples[i] == 0)
            {
                this.normalizedSamples[i] = 0;
            }
            else
            {
                // Calculate an ad-hoc normalized value that relfects to what extend we are deviating from the average,
                // and caps this amount to 1.0f.
                var expectedDeviation = this.averages[i] * MusicAnalyzer.ExpectedDeviation;
                var deviation = Mathf.Abs(this.samples[i]);
                
                if (deviation > expectedDeviation)
                {
                    this.normalizedSamples[i] = 1;
                }
                else
                {
                    this.normalizedSamples[i] = deviation / expectedDeviation;
                }
            }
            
            // The average starts at zero; a band is tested for a beat once it has a history.
            if (this.beatsEnabled && this.averages[i] > 0)
            {
                var deviation = this.normalizedSamples[i] / this.averages[i];
                
                if (deviation >= MusicAnalyzer.BeatThreshold)
                {
                    this.Beat(i, deviation);
                }
            }
            
            // Sample magnitudes are averaged, so the value tracks loudness. It is updated after the
            // beat test, so the current frame is compared against past frames only.
            this.averages[i] = (Mathf.Abs(this.samples[i]) * SampleWeight) + (this.averages[i] * AverageWeight);
        }
        
        // Channel 0 and channel 1 are read separately and averaged below, so Spectrum holds the
        // mean of both channels, and it is overwritten every frame.
        AudioListener.GetSpectrumData(this.spectrum, 0, FFTWindow.BlackmanHarris);
        AudioListener.GetSpectrumData(this.spectrum2, 1, FFTWindow.BlackmanHarris);
        
        for (i = 0; i < this.spectrum.Length; ++i)
        {
            this.spectrum[i] += this.spectrum2[i];
            this.spectrum[i] /= 2;
        }
	}
}
