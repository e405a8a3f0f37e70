    /// <summary>
    /// Immutable pair of two values of one type plus a float weight, exposed through getter
    /// methods; nothing here checks or normalizes the weight.
    /// </summary>
    internal struct WeightedPair<T>
    {
        private readonly T first;
        private readonly T second;
        private readonly float weight;

        public WeightedPair(T first, T second, float weight)
        {
            this.first = first;
            this.second = second;
            this.weight = weight;
        }

        public T First()
        {
            return first;
        }

        public T Second()
        {
            return second;
        }

        public float Weight()
        {
            return weight;
        }
    }
