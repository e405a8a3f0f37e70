internal sealed class FnvHasher
{
    /* After getting a content, we must get a id to replace content, to speed compare.
     * Usually, a hashcode can be got by ComputeHash()
     * */
    internal static uint ComputeHash(string content_)
    {
        uint hash_ = 0;

        if (content_ != null)
        {
            hash_ = 2166136261u;
            int i = 0;
            while (i < content_.Length)
            {
                hash_ = (((uint)content_[i]) ^ hash_) * 16777619u;
                i++;
            }
        }
        
        return hash_;
    }
}
