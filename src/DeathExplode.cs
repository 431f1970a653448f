/*
 * At Awake, copies the player material's _BackTopColor to the explosion material and blur
 * particles, adding 1 and 0.2 to alpha.
 */
using UnityEngine;

public class DeathExplode : MonoBehaviour {

    public Material playerMat;
    public Material explosionMat;

    public ParticleSystem blur;

    private void Awake()
    {
        explosionMat.color = playerMat.GetColor("_BackTopColor") + new Color(0, 0, 0, 1);
        blur.startColor = playerMat.GetColor("_BackTopColor") + new Color(0, 0, 0, 0.2f);
    }
}
