/*
 * While this rigidbody stays in contact and moves faster than 0.02 on any axis, the spark particle
 * system is moved to the first contact point and played. Its emission rate is scaled from the
 * body's kinetic energy and capped at maxParticlesEmmit. The feature is off when the settings
 * disable sparks.
 */
using UnityEngine;

public class Sparks : MonoBehaviour
{
    public ParticleSystem sparks;
    Rigidbody rb;
    public bool isEnabledSparks;
    public float rateMultipler = 0.02f;
    public float maxParticlesEmmit = 500;
    void Start()
    {
        isEnabledSparks = AssistantLocator.Get<ISettingsAssistant>().isEnabledSparks;
        rb = GetComponent<Rigidbody>();
    }

    void OnCollisionStay(Collision col)
    {
        if (!isEnabledSparks)
        {
            return;
        }

        if (Mathf.Abs(rb.velocity.x) > 0.02f || Mathf.Abs(rb.velocity.z) > 0.02f || Mathf.Abs(rb.velocity.y) > 0.02f)
        {

            float kineticEnergy = KineticEnergy(rb);
            // Example: mass 1000 at speed 10 gives 50000; times 0.02 that is 1000, clamped to 500.
            // The int cast applies to the energy before multiplying.
            SetEmissionRate(sparks, Mathf.Clamp((int)kineticEnergy * rateMultipler, 0f, maxParticlesEmmit));

            sparks.transform.position = col.contacts[0].point;

            sparks.Play();
        }


    }

    public static void SetEmissionRate(ParticleSystem particleSystem, float emissionRate)
    {
        var emission = particleSystem.emission;
        var rate = emission.rate;

        // Only the curve's constantMax is changed; assigning the module's rate back writes it to
        // the system.
        rate.constantMax = emissionRate;
        emission.rate = rate;
    }

    public static float KineticEnergy(Rigidbody rb)
    {
        return 0.5f * rb.mass * Mathf.Pow(rb.velocity.magnitude, 2);

    }

}
