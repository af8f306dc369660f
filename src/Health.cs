public class Health : StatAbility
{
}
