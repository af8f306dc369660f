using System.Collections.Generic;
using UnityEngine;

namespace LANRIDOR
{
    public static class CollectionExtensions
    {
        public static T RandomItem<T>(this IList<T> items)
        {
            return items[Random.Range(0, items.Count)];
        }
    }
}
