/*
 * Returns a new list holding only the replies IsKept accepts, in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Annotation.Models;

/// <summary>
/// Filters annotation replies
/// </summary>
internal static partial class ReplyFilter
{
    internal static List<Reply> FilterReplies(List<Reply> replies)
    {
        return replies.Where(IsKept).ToList();
    }
}
