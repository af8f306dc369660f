public class AllyAbility : Ability
{
    public bool isAlly;

    public Animal leader;

    private bool started;

    protected override void Start()
    {
        // Runs once, whether the engine or ForceStart calls it first.
        if (started)
        {
            return;
        }

        started = true;
        base.Start();
    }

    public void ForceStart()
    {
        Start();
    }

    public void SetAlly(Animal leader)
    {
        this.leader = leader;
        isAlly = true;
    }
}
