public class Satiety : StatAbility
{
}
