public class AttackAbility : ActiveAbility
{
    public StatBar enemyHealthBar;
}
