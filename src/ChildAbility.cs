/// <summary>
/// Its object is active while the animal is still a child.
/// </summary>
public class ChildAbility : Ability
{
}
