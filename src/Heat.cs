public class Heat : StatAbility
{
}
