/*
 * Drives a touch trail particle. OnParticle restarts the system from a cleared state and starts a
 * coroutine that moves it each frame to 10 units along the main camera's ray through the mouse.
 * OffParticle turns emission off and stops that coroutine.
 */
using UnityEngine;
using System.Collections;

public class TouchParticle : MonoBehaviour
{
    [SerializeField] private ParticleSystem ps;
    private ParticleSystem.EmissionModule em;

    private bool isOn;

    private void Awake()
    {
        em = ps.emission;
        em.enabled = false;
    }

    public void OnParticle()
    {
        ps.Stop();
        ps.Clear();

        em.enabled = true;
        ps.Play();

        StopAllCoroutines();
        StartCoroutine(ParticleRoutine());
    }

    private IEnumerator ParticleRoutine()
    {
        while (em.enabled)
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            transform.position = r.GetPoint(10.0f);
            yield return null;
        }
    }

    public void OffParticle()
    {
        em.enabled = false;
        StopAllCoroutines();
    }
}
