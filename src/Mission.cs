using System.Collections.Generic;

public class Mission
{
    public static Dictionary<TaskType, int> progress = new Dictionary<TaskType, int>();

    public static void Progress(TaskType type, int amount)
    {
        int done;
        progress.TryGetValue(type, out done);
        progress[type] = done + amount;
    }
}
