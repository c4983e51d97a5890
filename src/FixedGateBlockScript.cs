/*
 * Draws one half of a fixed gate as a column of blocks and bursts it into particles when the gate
 * is passed or crashed. Load must run before Disintegrate, because Load selects the shared scene
 * particle system by the owning gate's size (0, 1, or anything larger).
 */
using UnityEngine;

public sealed class FixedGateBlockScript : MonoBehaviour
{
    public BaseGate baseEntityScript;
    public Material material;
    public int numBlocks;
    
    private ParticleSystem gateBlockParticleSystem;
    private GameObject player;
    
    void Awake()
    {
        player = GameObject.Find("Player");
    }
    
    public void Load()
    {
        renderer.enabled = true;
        renderer.material = material;
        // Tiles the texture numBlocks times vertically, so each block shows one copy.
        renderer.material.mainTextureScale = new Vector2(1.0f, numBlocks);
        
        switch (baseEntityScript.size)
        {
            case 0:
                gateBlockParticleSystem = GameObject.Find("GateBlockParticleSystemA").particleSystem;
                break;
                
            case 1:
                gateBlockParticleSystem = GameObject.Find("GateBlockParticleSystemB").particleSystem;
                break;
                
            default:
                gateBlockParticleSystem = GameObject.Find("GateBlockParticleSystemC").particleSystem;
                break;
        }
    }
    
    public void Disintegrate(bool isCrash)
    {
        // Works only while the renderer is on and switches it off at the end, so each Load allows
        // a single burst.
        if (renderer.enabled)
        {
            if (isCrash)
            {
                var lr = gateBlockParticleSystem.transform.localRotation;
                
                gateBlockParticleSystem.startColor = Color.red;
                gateBlockParticleSystem.startSpeed = 400.0f;
                // On a crash the emitter's forward axis is aimed along the player-to-gate direction,
                // and its rotation is put back afterwards.
                gateBlockParticleSystem.transform.rotation = Quaternion.FromToRotation(Vector3.forward, transform.position - player.transform.position);
                for (int i = 0; i < numBlocks; ++i)
                {
                    // Emits one particle at each block's centre in local units; with numBlocks 4,
                    // the y values are -0.375, -0.125, 0.125 and 0.375.
                    gateBlockParticleSystem.transform.position = transform.TransformPoint(0, (i + 0.5f) / numBlocks - 0.5f, 0);
                    gateBlockParticleSystem.Emit(1);
                }
                
                // Puts back the emitter's rotation, because the particle system is shared by every
                // block of the same gate size.
                gateBlockParticleSystem.transform.localRotation = lr;
            }
            else
            {
                gateBlockParticleSystem.startColor = renderer.material.GetColor("_Color");
                // Particle speed scales with the gate's speed, and the emitter's rotation is reset
                // to identity before each emission.
                gateBlockParticleSystem.startSpeed = baseEntityScript.speed * 75;
                for (int i = 0; i < numBlocks; ++i)
                {
                    gateBlockParticleSystem.transform.localRotation = Quaternion.identity;
                    gateBlockParticleSystem.transform.position = transform.TransformPoint(0, (i + 0.5f) / numBlocks - 0.5f, 0);
                    gateBlockParticleSystem.Emit(1);
                }
            }
            
            renderer.enabled = false;
        }
    }
}
