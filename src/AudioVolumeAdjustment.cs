using UnityEngine;

public class AudioVolumeAdjustment : MonoBehaviour
{
    AudioSource _source;
    GameplayUI _uiref;

    public float vol = 0.2f;

    // Start is called before the first frame update
    void Start()
    {
        _source = GetComponent<AudioSource>();
        _uiref = FindObjectOfType<GameplayUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Volume never exceeds vol or the slider: with vol 0.2, slider 0.5 gives 0.2, slider 0.1
        // gives 0.1.
        if (_uiref._slider2.value > vol)
        {
            _source.volume = vol;
        } else if (_source.volume > _uiref._slider2.value)
        {
            _source.volume = _uiref._slider2.value;
        }
    }
}
