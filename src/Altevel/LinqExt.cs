using System.Collections.Generic;

namespace Altevel
{
    public static class LinqExt
    {
        /// <summary>
        /// The first item, or the type's default when there is none.
        /// </summary>
        public static T FirstOrDefault<T>(IEnumerable<T> source)
        {
            foreach (var item in source)
            {
                return item;
            }
            return default(T);
        }
    }
}
