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

    public void CalculateFrequencyFast()
    {
        frequence = 10;
    }

    public void CalculateFrequency()
    {
        frequence = 10;
    }
}
