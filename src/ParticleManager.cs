/*
 * Keeps two pools of particle systems, one for hits and one for explosions, and plays an effect
 * from the matching pool at a world position. Update switches off any system whose particles have
 * all died, and that is what lets the play methods reuse it. When the front of a list is still
 * active, a fresh copy of the prefab is made and appended instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem hitPS;
    [SerializeField]
    private List<ParticleSystem> hitPSList;
    [SerializeField]
    private ParticleSystem explosionPS;
    [SerializeField]
    private List<ParticleSystem> explosionList;

    /// <summary>
    /// IsAlive(true) also counts child systems, so an effect is switched off only once every child
    /// has finished too.
    /// </summary>
    private void Update()
    {
        foreach (ParticleSystem _ps in hitPSList)
        {
            if (!_ps.IsAlive(true))
            {
                _ps.gameObject.SetActive(false);
            }
        }
        foreach (ParticleSystem _ps in explosionList)
        {
            if (!_ps.IsAlive(true))
            {
                _ps.gameObject.SetActive(false);
            }
        }
    }
    public void PlayHitPS(Vector3 _pos)
    {
        ParticleSystem _ps;
        // Each reused or new system ends up at the back, so index 0 is the one played longest ago
        // and the most likely to have finished.
        if (hitPSList.Count > 0 && !hitPSList[0].gameObject.activeInHierarchy)
        {
            _ps = hitPSList[0];
            _ps.gameObject.SetActive(true);
            hitPSList.Remove(_ps);
            hitPSList.Add(_ps);
        }
        else
        {
            _ps = Instantiate(hitPS);
            hitPSList.Add(_ps);
        }
        _ps.transform.SetParent(this.transform);
        _ps.transform.position = _pos;
        _ps.Play();
    }
    public void PlayExplosion(Vector3 _pos)
    {
        ParticleSystem _ps;
        if (explosionList.Count > 0 && !explosionList[0].gameObject.activeInHierarchy)
        {
            _ps = explosionList[0];
            _ps.gameObject.SetActive(true);
            explosionList.Remove(_ps);
            explosionList.Add(_ps);
        }
        else
        {
            _ps = Instantiate(explosionPS);
            explosionList.Add(_ps);
        }
        _ps.transform.SetParent(this.transform);
        _ps.transform.position = _pos;
        _ps.Play();
    }
}
