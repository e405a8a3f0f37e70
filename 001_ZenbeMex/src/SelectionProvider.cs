/// <summary>
/// Holds one stored curve parameter set and uses it to answer queries. Store must be called before
/// GetStored or Fetch, since until then the curve field is null. Fetch checks that the queried
/// parameters share the stored key, then derives a value through a font resolver and fails if any
/// intermediate result is flagged.
/// </summary>
internal class SelectionProvider : IStoreAccess
    {
        private CurveParams curve;

        public SelectionProvider()
        {
        }

        public virtual void Store(ICipherParameters2 value)
        {
            // A wrapped source is unwrapped once, and the inner value must be CurveParams or an
            // ArgumentException is thrown.
            WrappedSource layoutRun = value as WrappedSource;
            if (layoutRun != null)
                value = layoutRun.GetInnerSource();

            CurveParams textPartRun = value as CurveParams;
            if (textPartRun == null)
                throw new System.ArgumentException(StringTable.cgza(1246048710));

            this.curve = textPartRun;
        }

        public virtual int GetStored()
        {
            return this.curve.dyaw().GetLanguage().aoer();
        }

        public virtual BigNumber2 Fetch(ICipherParameters2 tab)
        {
            // The cast throws InvalidCastException for any other parameter type, and a key that
            // differs from the stored one throws InvalidOperationException.
            CurvePointSource t = (CurvePointSource)tab;
            FontSpecKey line = this.curve.dyaw();
            if (!line.Equals(t.dyaw()))
                throw new System.InvalidOperationException(StringTable.cgza(1246048653));

            // Derives the position from the stored key's default size, the curve's value and the
            // key's maximum size, in that order.
            BigNumber2 position = line.GetDefaultSize().euha(curve.eriy()).eugp(line.GetMaxSize());

            TreeNode4 tabRun = FontResolver.bqck(line.GetLanguage(), t.aiyv());
            // Fails if the resolved node is flagged, and again if the node derived from it by the
            // position is flagged.
            if (tabRun.bknk())
                throw new System.InvalidOperationException(StringTable.cgza(1246048594));

            TreeNode4 newTabRun = tabRun.awvr(position).bknj();
            if (newTabRun.bknk())
                throw new System.InvalidOperationException(StringTable.cgza(1246048551));

            return newTabRun.bkna().aecy();
        }
    }
