/*
 * Reads a run of CAD entity values from a page container into a CadObjectTypeInfo, handling each
 * value according to its entity attribute, until a Cad000 value ends the run. The constructor
 * stores the container and a starting value. ReadEntityData pulls values one at a time with
 * GetHeader and fills in the info object. GetLastEntity then returns the value that stopped the
 * loop, so it means something only after ReadEntityData has run.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadEntityChainReader : CadEntityVisitor
{
        /// <summary>
        /// Holds the value currently being handled, replaced by each GetHeader call while reading.
        /// </summary>
        private CadEntityValue _currentValue;
        private IPageContainer _container;
        /// <summary>
        /// Holds the Cad000 value that ended the last ReadEntityData call, and null before any
        /// call.
        /// </summary>
        private CadEntityValue _lastValue;

        public CadEntityChainReader(IPageContainer container, CadEntityValue value)
        {
                _container = container;
                _currentValue = value;
        }

        public CadEntityValue GetLastEntity()
        {
                return _lastValue;
        }

        public override void ReadEntityData(CadObjectTypeInfo info)
        {
                // Reading starts from a freshly fetched value, so the value given to the
                // constructor is replaced here before it is ever inspected.
                _currentValue = _container.GetHeader();
                bool reading = true;
                while (reading)
                {
                        // Attributes not listed below pass through the switch with no effect, and
                        // reading continues with the next value.
                        switch (_currentValue.GetEntityAttribute())
                        {
                                case CadEntityAttribute.Cad001:
                                        info.SetPrimaryName(_currentValue.AsString());
                                        break;
                                case CadEntityAttribute.Cad002:
                                        info.SetSecondaryName(_currentValue.AsString());
                                        break;
                                case CadEntityAttribute.Cad003:
                                        info.SetTertiaryName(_currentValue.AsString());
                                        break;
                                case CadEntityAttribute.Cad090:
                                        info.SetCount(_currentValue.AsInt());
                                        break;
                                case CadEntityAttribute.Cad091:
                                        // Cad091 values accumulate, so three Cad091 values in one
                                        // run give three list entries. A repeated name, count or
                                        // flag attribute overwrites the earlier setting instead.
                                        info.GetList().Add(_currentValue);
                                        break;
                                case CadEntityAttribute.Cad280:
                                        info.SetFlagA(_currentValue.AsBool());
                                        break;
                                case CadEntityAttribute.Cad281:
                                        info.SetFlagB(_currentValue.AsBool());
                                        break;
                                case CadEntityAttribute.Cad000:
                                        reading = false;
                                        break;
                        }

                        // The next value is fetched only while reading continues, so the Cad000
                        // value is never skipped and stays available as the last entity.
                        if (reading)
                        {
                                _currentValue = _container.GetHeader();
                        }
                        else
                        {
                                _lastValue = _currentValue;
                        }
                }
        }
}
