using UnityEngine;

public class CameraShake : MonoBehaviour {

    public enum ShakeMode
    {
        ONLY_X,
        ONLY_Y,
        ONLY_Z,
        XY,
        XZ,
        XYZ
    }
    
    /// <summary>
    /// All shake state is static, so only one camera shakes. Shake throws if it is called before
    /// any instance's Start has set _transform.
    /// </summary>
    private static Transform _transform;
    
    private static float _elapsed = 0.0f;
    private static float _time;
    private static float _power;
    private static float percentComplete;
    private static ShakeMode _mode;
    private static Vector3 originalPosition;

    // Use this for initialization
    private void Start () {
        // Starting at 1 marks "no shake running", so the first Shake records the resting position.
        percentComplete = 1.0f;
        _transform = GetComponent<Transform>();
    }

    // call this to start shaking
    public static void Shake(float duration, float power)
    {
        // The rest position is captured only when no shake is running. A shake started mid-shake
        // keeps the old base instead of adopting a displaced one.
        if (percentComplete == 1.0f)
            originalPosition = _transform.localPosition;

        _mode = ShakeMode.XYZ;
        _elapsed = 0.0f;
        _time = duration;
        _power = power;
    }

    // use this for different dimensions
    public static void Shake(float duration, float power, ShakeMode mode)
    {
        if (percentComplete == 1.0f)
            originalPosition = _transform.localPosition;

        _mode = mode;
        _elapsed = 0.0f;
        _time = duration;
        _power = power;
    }
    
    // Update is called once per frame
    private void Update () {

        if (_elapsed < _time)
        {
            _elapsed += Time.deltaTime;

            // For example, duration 0.5 with 0.25 elapsed gives 0.5. Damper 0.5 then limits the
            // offset to half of power.
            percentComplete = _elapsed / _time;
            // On the last frame this clamps to exactly 1. The damper becomes 0, so the camera
            // lands back on originalPosition.
            percentComplete = Mathf.Clamp01(percentComplete); // between 0 and 1

            // We want to lerp the transform positions around instead of using iTween "ShakePosition()" so that we can shake
            // the x, y, z position axies independantly to control the direction of the shake on a per-axis basis (horizontal only, 
            // vertical only, on the z, etc.). This also helps in as much as the shake will not fight with any other camera animations
            // such as following the character around.
            // damp the shake linearly as it completes.

            var damper = 1.0f - percentComplete;

            // generate a new position using a sphere of radius 1 multiplied by shakepower and a damper.
            var pos = Random.insideUnitSphere * _power * damper;

            switch (_mode)
            {
                case ShakeMode.ONLY_X:
                    _transform.localPosition = originalPosition + new Vector3(pos.x, 0, 0);
                    break;

                case ShakeMode.ONLY_Y:
                    _transform.localPosition = originalPosition + new Vector3(0, pos.y, 0);
                    break;

                case ShakeMode.ONLY_Z:
                    _transform.localPosition = originalPosition + new Vector3(0, 0, pos.z);
                    break;

                case ShakeMode.XY:
                    _transform.localPosition = originalPosition + new Vector3(pos.x, pos.y, 0);
                    break;

                case ShakeMode.XZ:
                    _transform.localPosition = originalPosition + new Vector3(pos.x, 0, pos.z);
                    break;

                case ShakeMode.XYZ:
                    _transform.localPosition = originalPosition + new Vector3(pos.x, pos.y, pos.z);
                    break;
            }
        }
    }
}
