/*
 * Awards experience to this unit when its own negative interaction leaves a target's critical
 * points quantifier at zero or below, then turns the stored experience into levels. Each level-up
 * adds per-level amounts to attack damage and range, move speed, and matching hp and shield
 * quantifiers, plays a sound, attaches a timed effect, and flags OnGUI to start a texture lerp.
 * Start must run first so the hook is registered and both rects are in pixels.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit), typeof(MetaData))]

public class Leveling : MonoBehaviour
{
    public AudioClipModel audioOnUp;
    public GameObject animationOnUp;
    public float timeBeforeDestroy;

    /// <summary>
    /// Given as screen fractions and scaled once in Start, so x 0.5 on a 1920-wide screen becomes
    /// 960.
    /// </summary>
    public Rect fromRect;
    public Rect toRect;
    public float timeLerp;

    /// <summary>
    /// These four fields are indices into metaData.characteristics, not the values themselves.
    /// </summary>
    [CustomSetting(CustomSetting.Characteristic)]
    public int level;
    [CustomSetting(CustomSetting.Characteristic)]
    public int experience;
    [CustomSetting(CustomSetting.Characteristic)]
    public int skillPoints;
    [CustomSetting(CustomSetting.Characteristic)]
    public int experienceReward;

    public float damage;
    public float range;
    public float moveSpeed;

    [CustomSetting(CustomSetting.PointQuantifier)]
    public int hpIndex;
    public float hp;
    [CustomSetting(CustomSetting.PointQuantifier)]
    public int shieldIndex;
    public float shield;

    private Unit unit;
    private MetaData metaData;
    private bool lerpLevelUp;

    private void Start()
    {
        this.unit = this.GetComponent<Unit>();
        this.metaData = this.unit.metaData;
        this.unit.hooks.onInteractionDelegate += HookUnitInteraction;

        this.fromRect.x *= Screen.width;
        this.fromRect.width *= Screen.width;
        this.fromRect.y *= Screen.height;
        this.fromRect.height *= Screen.height;

        this.toRect.x *= Screen.width;
        this.toRect.width *= Screen.width;
        this.toRect.y *= Screen.height;
        this.toRect.height *= Screen.height;
    }

    public void Check()
    {
        int count = 0;
        // Level n needs experience of at least n * 1000, so 2500 experience at level 1 climbs to
        // level 3 with count 2.
        while (this.metaData.characteristics[experience] >= this.metaData.characteristics[level] * 1000f)
        {
            ++this.metaData.characteristics[level];
            ++count;
        }

        if (count == 0)
            return;
        this.metaData.characteristics[skillPoints] += count;

        // Only the first attack handler receives the bonus.
        this.unit.attackHandlers[0].damage.AddAbsolute(damage * count);
        this.unit.attackHandlers[0].range.AddAbsolute(range * count);
        this.unit.moveHandler.speed.AddAbsolute(moveSpeed * count);
        foreach (PointsQuantifier quantifier in this.unit.defendHandler.pointsQuantifiers)
        {
            if (quantifier.index == hpIndex)
            {
                quantifier.maxValue.AddAbsolute(hp * count);
                // Raising the current value with the maximum keeps the missing amount unchanged.
                quantifier.value += hp * count;
            }
            else if (quantifier.index == shieldIndex)
            {
                quantifier.maxValue.AddAbsolute(shield * count);
                quantifier.value += shield * count;
            }
        }
        Singleton<AudioPool>.Instance.Play(transform, audioOnUp);
        this.unit.moveHandler.UpdateAgent();
        GameObject effect = Instantiate(animationOnUp) as GameObject;
        effect.transform.parent = transform;
        effect.transform.localPosition = Vector3.zero;
        Destroy(effect, timeBeforeDestroy);
        lerpLevelUp = true;
    }
    private void OnGUI()
    {
        if (lerpLevelUp)
        {
            // Cleared before starting the coroutine because OnGUI can run several times per frame,
            // and each level-up batch should start one lerp.
            lerpLevelUp = false;
            StartCoroutine(Utility.LerpTexture(fromRect, toRect, timeLerp, Singleton<GameManager>.Instance.graphics.levelUp));
        }
    }

    private void HookUnitInteraction(UnitInteraction ui)
    {
        // Experience comes from the target's own reward characteristic and only when this unit was
        // the origin.
        if ((ui.type & UnitInteraction.Type.Negative) != 0 && ui.result <= 0 && ui.origin == unit && (ui.data as PointsQuantifier).critical && ui.target.metaData != null)
        {
            this.metaData.characteristics[experience] += ui.target.metaData.characteristics[experienceReward];
            Check();
        }
    }
}
