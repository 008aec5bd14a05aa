using UnityEngine;

/**
 * The head beside the chart shows what the waves say.
 */
public class HeadController : MonoBehaviour
{
    public enum State
    {
        NORMAL,
        DROWSY,
        EYE_MOVEMENT,
        HEART,
        MUSCLE,
        HYPERVENTILATION
    }

    public State state = State.NORMAL;

    // The states of the special channels, in the order of WaveEnum: EOG, EKG, EMG, Hengitys
    private static State[] specialStates = { State.EYE_MOVEMENT, State.HEART, State.MUSCLE, State.HYPERVENTILATION };

    private static HeadController instance;
    public static HeadController Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (Instance != null)
        {
            // Only this component is destroyed, not its GameObject. The first HeadController to
            // wake stays the Instance.
            Destroy(this);
            return;
        }
        instance = this;
    }

    public void ChangeStateAccordingToKindWave(int kindWave)
    {
        // Only THETA makes the head drowsy; every other kind gives NORMAL.
        state = kindWave == WaveEnum.THETA ? State.DROWSY : State.NORMAL;
    }

    public void ChangeStateAccordingToSpecialWave(bool[] results)
    {
        // The first true result in specialStates order wins. Results beyond the four states are
        // ignored, and with none true the state is NORMAL.
        state = State.NORMAL;
        for (int i = 0; i < results.Length && i < specialStates.Length; i++)
        {
            if (results[i])
            {
                state = specialStates[i];
                return;
            }
        }
    }
}
