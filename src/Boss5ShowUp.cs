/*
 * Keeps an entrance particle effect at full emission for one second, then lowers every listed
 * system's emission rate to zero within half a second and destroys the object. Start records each
 * rate twice, as a running value and as its maximum.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss5ShowUp : MonoBehaviour
{
    [SerializeField]
    private List<ParticleSystem> particles;

    private List<float> emissionRateOverTimes = new List<float>();

    private List<float> emissionMaxRateOverTimes = new List<float>();

    private float startTime = 1f;

    private void Start()
    {
        foreach (var particle in particles)
        {
            emissionRateOverTimes.Add(particle.emission.rateOverTime.constantMax);
            emissionMaxRateOverTimes.Add(particle.emission.rateOverTime.constantMax);
        }
    }

    private void Update()
    {
        if (startTime > 0)
        {
            startTime -= Time.deltaTime;
            return;
        }

        FadeOut();
    }

    private void FadeOut()
    {
        for (var index = 0; index < particles.Count; index++)
        {
            var particle = particles[index];
            var emission = particle.emission;
            // Each rate falls by twice its own maximum per second, so a rate of 40 drops by 80 per
            // second and every system reaches zero after about 0.5 s.
            emissionRateOverTimes[index] -= emissionMaxRateOverTimes[index] * Time.deltaTime * 2;
            emission.rateOverTime = emissionRateOverTimes[index];
            // A system whose recorded rate is zero or less triggers destruction on the first fade
            // frame.
            if (emissionRateOverTimes[index] <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
