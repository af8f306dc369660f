public class Endurance : StatAbility
{
}
