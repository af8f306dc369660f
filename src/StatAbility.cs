/*
 * A passive stat clamped between 0 and maxValue; EatAbility reads Health, Satiety and Heat through
 * it. Its setter fires low and normal hooks when the value crosses lowValue, and fills the
 * player's stat bar. Assignments are ignored while in the menu.
 */
using UnityEngine;

public class StatAbility : PassiveAbility
{
	public StatBar statBar;

    public int[] perLevelStats;

    public float lowValue = 0.25f;

    public float maxValue = 100;

    [SerializeField]
    private float value;

    public float Value
    {
        get
        {
            return value;
        }

        set
        {
            if (!inMenu)
            {
                // Hooks fire only when the threshold is crossed, judged against the old stored
                // value. For example, going from 0.3 to 0.2 calls OnLowValue.
                if (value < lowValue && this.value >= lowValue)
                {
                    OnLowValue();
                }
                else if (value > lowValue && this.value <= lowValue)
                {
                    OnNormalValue();
                }

                // With max 100, a value of 150 stores 100 and -5 stores 0.
                if (value <= maxValue)
                {
                    if (value > 0)
                    {
                        this.value = value;
                    }
                    else
                    {
                        this.value = 0;
                    }
                }
                else
                {
                    this.value = maxValue;
                }

                if (playerAbility)
                {
					// statBar must be assigned for the player's stats.
					statBar.FillAmount = this.value / maxValue;
                }
            }
        }
    }

    protected override void Awake()
    {
        // The backing field is set directly, bypassing the hooks and the stat bar.
        value = maxValue;

        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        // Setting through the property fills the player's bar.
        Value = maxValue;
    }

    protected virtual void OnNormalValue()
    {

    }
    
    protected virtual void OnLowValue()
    {

    }

	public override void UpdateLevel ()
	{
		base.UpdateLevel ();

		// level indexes perLevelStats directly. The current value is not clamped again until the
		// next assignment.
		maxValue = perLevelStats[level];
	}

    public void UpdateToMaxValue()
    {
        Value = maxValue;
    }
}
