/*
 * Tracks a part's repair level from 0 to 100. RepairableManager lowers it each frame by decayRate,
 * and the player raises it through repair. Each change picks a damage sprite and passes the level
 * to every BrokenEffect on the affected objects. A full repair restores those effects and sets
 * decayRate to 0, which MonsterEven waits for.
 */
using FMODUnity;
using System.Collections.Generic;
using UnityEngine;

public class Repairable : MonoBehaviour
{
    public float decayRate;
    public float repairLevel;
    [SerializeField]
    public List<GameObject> affected;
    public List<Sprite> sprites = new List<Sprite>();
    public List<float> thresholds = new List<float>();
    StudioEventEmitter emitter;
    Sprite defaultSprite;

    public void decay()
    {
        // The break sound plays only on the frame decay starts from full.
        if (repairLevel == 100 && decayRate > 0)
        {
            emitter.Play();
        }
        
        repairLevel -= decayRate * Time.deltaTime;
        repairLevel = repairLevel < 0 ? 0 : repairLevel;

        Sprite newSprite = GetComponent<SpriteRenderer>().sprite;
        // Picks sprite i when the level is in (thresholds[i+1], thresholds[i]], or the last sprite
        // otherwise. With [100,50,0] and level 30, sprites[1] is chosen. Empty thresholds keep the
        // current sprite.
        for (int i = 0; i < thresholds.Count; i++) {
            if (i == thresholds.Count - 1) {
                newSprite = sprites[i];
                break;
            }
            else if (repairLevel <= thresholds[i] && repairLevel > thresholds[i+1])                
            {
                newSprite = sprites[i];
                break;
            }
        }
        GetComponent<SpriteRenderer>().sprite = newSprite;

        foreach (GameObject repairEffect in affected)
        {
            BrokenEffect brokenEffect = repairEffect.GetComponent<BrokenEffect>();
            brokenEffect.updateBreakage(repairLevel);
        }
    }

    public void decay(float amount)
    {
        float temp = decayRate;
        // Turns the one-off amount into a rate so decay() removes exactly that amount this frame;
        // the real rate is then put back.
        decayRate= amount / Time.deltaTime;
        decay();
        decayRate = temp;
    }

    public void repair(float amount)
    {
        repairLevel += amount;
        repairLevel = repairLevel > 100 ? 100 : repairLevel;
        
        foreach ( GameObject repairEffect in affected )
        {
            BrokenEffect brokenEffect = repairEffect.GetComponent<BrokenEffect>();
            if (repairLevel == 100)
                brokenEffect.restore();
            else
                brokenEffect.updateBreakage(repairLevel);
        }

        // A zero rate stops further per-frame decay; only decay(amount) can lower the level after
        // that.
        if ( repairLevel == 100 )
            decayRate = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        RepairableManager.getManager().addRepairable( this );
        defaultSprite = GetComponent<SpriteRenderer>().sprite;
        emitter = GetComponent<StudioEventEmitter>();
    }

    /// <summary>
    /// Runs after decay's sprite choice, so a fully repaired part always shows its original sprite.
    /// </summary>
    void LateUpdate()
    {
        if (repairLevel == 100)
        {
            GetComponent<SpriteRenderer>().sprite = defaultSprite;
        }
    }
}
