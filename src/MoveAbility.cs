public class MoveAbility : Ability
{
}
