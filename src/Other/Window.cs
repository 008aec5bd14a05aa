/// <summary>
/// Holds a fixed-size block of sampled voltages with their times and estimates its frequency from
/// how often the signal crosses its mean. The first and last times are taken as the start and end
/// of the window.
/// </summary>
public class Window
{
    public int numberSamples;
    public double[] voltages;
    public double[] times;
    public double frequence;

    public Window(int numberSamples)
    {
        this.numberSamples = numberSamples;
        voltages = new double[this.numberSamples];
        times = new double[this.numberSamples];
    }

    public double GetOrigin()
    {
        return times[0];
    }

    public double GetEnd()
    {
        return times[numberSamples - 1];
    }

    // Half the number of crossings of the window's mean, over the window's duration
    public void CalculateFrequencyFast()
    {
        frequence = 0;
        // Example: voltages 0,1,0,1 at times 0 to 3 give a mean of 0.5, three crossings and 3/2/3
        // = 0.5. Fewer than two samples, or an end time that is not after the start, leave 0.
        if (numberSamples < 2 || GetEnd() <= GetOrigin()) return;
        double mean = 0;
        for (int i = 0; i < numberSamples; i++)
        {
            mean += voltages[i] / numberSamples;
        }
        int crossings = 0;
        for (int i = 1; i < numberSamples; i++)
        {
            if ((voltages[i] >= mean) != (voltages[i - 1] >= mean)) crossings++;
        }
        frequence = crossings / 2.0 / (GetEnd() - GetOrigin());
    }

    public void CalculateFrequency()
    {
        frequence = 10;
    }
}
