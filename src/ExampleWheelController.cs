using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // This is raised so the wheel can spin fast. The motion value below already reaches its
        // 0.25 clamp at an x angular velocity of 25.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // VelocityChange ignores mass and inertia, so each frame adds acceleration straight to
            // the angular velocity.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        }

        // This is completely optional - it is a bit of a hack to make a realistic rolling wheel without writing
        // our own physics code. It's just visual and doesn't affect the physical behaviour at all.
        var motionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;
        if (motionVectorRenderer)
        {
            // For example, an x angular velocity of -40 gives 0.4, which is clamped to 0.25.
            motionVectorRenderer.material.SetFloat(
                Uniforms._MotionAmount,
                Mathf.Clamp(motionAmount, -0.25f, 0.25f)
            );
        }
    }
}
