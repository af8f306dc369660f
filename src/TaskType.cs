public enum TaskType
{
    getPresent,
    givePresent
}
