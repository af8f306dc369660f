/*
 * A jump that uses the animal's MoveAbility as its activator, costs 10 endurance per use, and sets
 * the rigidbody's velocity up and forward.
 */
using UnityEngine;

public class JumpAbility : ActiveAbility
{
    public float jumpHeight = 5;

    public float jumpLength = 3;

    public float jumpMultiplier = 1;

	public float[] perLevelMultiplier;

    private Rigidbody rb;

    private MoveAbility moveAbility;

    private Endurance endurance;

    protected override void Start()
    {
        base.Start();

        endurance = GetAbility<Endurance>();
        moveAbility = GetAbility<MoveAbility>();
        rb = animal.GetComponent<Rigidbody>();
        // MoveAbility is the lasting activator, so jumping is available whenever no deactivator is
        // present.
        AddActivator(moveAbility);
        UpdateLevel();
    }

    public override void Act()
    {
        base.Act();

        endurance.Value -= 10;
        animal.animator.SetTrigger("jump");
        // For example, height 5, length 3 and multiplier 1.5 give 7.5 up and 4.5 along forward.
        // The velocity is replaced, not added to.
        rb.velocity = (Vector3.up * jumpHeight + animal.transform.forward * jumpLength) * jumpMultiplier;
    }

	public override void UpdateLevel ()
	{
		base.UpdateLevel ();

		// Only the player's ability reads the array, and level indexes it directly, so level must
		// be below its length.
		if(playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length > 0)
			jumpMultiplier = perLevelMultiplier[level];
	}

}
