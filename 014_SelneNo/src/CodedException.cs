/*
 * Defines an exception that carries a numeric code, a code name and a message. Whichever of code
 * or name the constructor receives is looked up by the matching LoadMessages overload, which fills
 * in the other part and the message. The two lookups pair the same decoded names and messages, so
 * a change to one must be mirrored in the other. A message passed to a constructor replaces the
 * looked-up message.
 */
using System;

internal sealed class CodedException : global::System.Exception
{
        private ushort errorCode;
        private string errorCodeName;
        private string message;

        /// <summary>
        /// Takes the name and message from the code switch; a code with no entry leaves both null.
        /// </summary>
        public CodedException(ushort errorCode)        {            this.errorCode = errorCode;			this.LoadMessages((int)errorCode);        }
        /// <summary>
        /// Derives the code and message from the name; an unmatched name keeps code 0.
        /// </summary>
        public CodedException(string errorCodeName)        {            this.errorCodeName = errorCodeName;            this.LoadMessages(errorCodeName);        }
        /// <summary>
        /// The message is assigned after the lookup, so it overrides the table's message while the
        /// looked-up name stays.
        /// </summary>
        public CodedException(ushort errorCode, string message)
        {
            this.errorCode = errorCode;			this.LoadMessages((int)errorCode);
            this.message = message;
        }

        /// <summary>
        /// As with the code overload, the explicit message is applied last and wins over the
        /// looked-up one.
        /// </summary>
        public CodedException(string errorCodeName, string message)
        {            this.errorCodeName = errorCodeName;            this.LoadMessages(errorCodeName);            this.message = message;
        }

        public ushort GetErrorCode()
        {                        var result = this.errorCode; return result;        }

        public string GetTitle()        {            var result = this.errorCodeName; return result;        }

        /// <summary>
        /// Returns the stored message, which is null when the lookup found nothing and no message
        /// was passed.
        /// </summary>
        public override string Message => this.message;

        /// <summary>
        /// Codes 1 to 25 each set a name and a message, except 2, 6, 10, 16 and 17, which set
        /// nothing. Code 0 and any code above 25 also leave both fields untouched.
        /// </summary>
        internal void LoadMessages(int errorCode)
        {
            switch (errorCode) {
				case 0:
				break;
				// Each populated case pairs one decoded name with one decoded message; the string
				// overload below matches the same pairs back to this code.
				case 1:
				this.errorCodeName = StringDecoder.DecodeString(312487132);
				this.message = StringDecoder.DecodeString(312487145);
				break;
				case 2:
				break;
				case 3:
				this.errorCodeName = StringDecoder.DecodeString(312487066);
				this.message = StringDecoder.DecodeString(312487102);
				break;
				case 4:
				this.errorCodeName = StringDecoder.DecodeString(312487014);
				this.message = StringDecoder.DecodeString(312486927);
				break;
				case 5:
				this.errorCodeName = StringDecoder.DecodeString(312486946);
				this.message = StringDecoder.DecodeString(312487878);
				break;
				case 6:
				break;
				case 7:
				this.errorCodeName = StringDecoder.DecodeString(312487928);
				this.message = StringDecoder.DecodeString(312487833);
				break;
				case 8:
				this.errorCodeName = StringDecoder.DecodeString(312487859);
				this.message = StringDecoder.DecodeString(312487775);
				break;
				case 9:
				this.errorCodeName = StringDecoder.DecodeString(312487799);
				this.message = StringDecoder.DecodeString(312487711);
				break;
				case 10:
				break;
				case 11:
				this.errorCodeName = StringDecoder.DecodeString(312487737);
				this.message = StringDecoder.DecodeString(312487617);
				break;
				case 12:
				this.errorCodeName = StringDecoder.DecodeString(312487670);
				this.message = StringDecoder.DecodeString(312487556);
				break;
				case 13:
				this.errorCodeName = StringDecoder.DecodeString(312487601);
				this.message = StringDecoder.DecodeString(312487504);
				break;
				case 14:
				this.errorCodeName = StringDecoder.DecodeString(312487454);
				this.message = StringDecoder.DecodeString(312487467);
				break;
				case 15:
				this.errorCodeName = StringDecoder.DecodeString(312488400);
				this.message = StringDecoder.DecodeString(312488441);
				break;
				case 16:
				break;
				case 17:
				break;
				case 18:
				this.errorCodeName = StringDecoder.DecodeString(312488378);
				this.message = StringDecoder.DecodeString(312488262);
				break;
				case 19:
				this.errorCodeName = StringDecoder.DecodeString(312488295);
				this.message = StringDecoder.DecodeString(312488306);
				break;
				case 20:
				this.errorCodeName = StringDecoder.DecodeString(312488210);
				this.message = StringDecoder.DecodeString(312488227);
				break;
				case 21:
				this.errorCodeName = StringDecoder.DecodeString(312488128);
				this.message = StringDecoder.DecodeString(312488171);
				break;
				case 22:
				this.errorCodeName = StringDecoder.DecodeString(312488091);
				this.message = StringDecoder.DecodeString(312488096);
				break;
				case 23:
				this.errorCodeName = StringDecoder.DecodeString(312488031);
				this.message = StringDecoder.DecodeString(312488042);
				break;
				case 24:
				this.errorCodeName = StringDecoder.DecodeString(312487949);
				this.message = StringDecoder.DecodeString(312487952);
				break;
				case 25:
				this.errorCodeName = StringDecoder.DecodeString(312488957);
				this.message = StringDecoder.DecodeString(312488838);
				break;
            }
		}

        /// <summary>
        /// Reverse of the switch above: a matching name sets that case's code and message. A null
        /// or unmatched name changes nothing, so errorCode keeps its default of 0.
        /// </summary>
        internal void LoadMessages(string errorCodeName)
        {
            if (errorCodeName != null) {
                if (errorCodeName == StringDecoder.DecodeString(312487132)) {
                    this.errorCode = 1;
                    this.message = StringDecoder.DecodeString(312487145);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487066)) {
                    this.errorCode = 3;
                    this.message = StringDecoder.DecodeString(312487102);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487014)) {
                    this.errorCode = 4;
                    this.message = StringDecoder.DecodeString(312486927);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312486946)) {
                    this.errorCode = 5;
                    this.message = StringDecoder.DecodeString(312487878);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487928)) {
                    this.errorCode = 7;
                    this.message = StringDecoder.DecodeString(312487833);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487859)) {
                    this.errorCode = 8;
                    this.message = StringDecoder.DecodeString(312487775);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487799)) {
                    this.errorCode = 9;
                    this.message = StringDecoder.DecodeString(312487711);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487737)) {
                    this.errorCode = 11;
                    this.message = StringDecoder.DecodeString(312487617);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487670)) {
                    this.errorCode = 12;
                    this.message = StringDecoder.DecodeString(312487556);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487601)) {
                    this.errorCode = 13;
                    this.message = StringDecoder.DecodeString(312487504);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487454)) {
                    this.errorCode = 14;
                    this.message = StringDecoder.DecodeString(312487467);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488400)) {
                    this.errorCode = 15;
                    this.message = StringDecoder.DecodeString(312488441);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488378)) {
                    this.errorCode = 18;
                    this.message = StringDecoder.DecodeString(312488262);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488295)) {
                    this.errorCode = 19;
                    this.message = StringDecoder.DecodeString(312488306);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488210)) {
                    this.errorCode = 20;
                    this.message = StringDecoder.DecodeString(312488227);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488128)) {
                    this.errorCode = 21;
                    this.message = StringDecoder.DecodeString(312488171);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488091)) {
                    this.errorCode = 22;
                    this.message = StringDecoder.DecodeString(312488096);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488031)) {
                    this.errorCode = 23;
                    this.message = StringDecoder.DecodeString(312488042);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312487949)) {
                    this.errorCode = 24;
                    this.message = StringDecoder.DecodeString(312487952);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488957)) {
                    this.errorCode = 25;
                    this.message = StringDecoder.DecodeString(312488838);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488866)) {
                    this.message = StringDecoder.DecodeString(312488793);
                }
                else if (errorCodeName == StringDecoder.DecodeString(312488782)) {
                    this.message = StringDecoder.DecodeString(312488727);
                }
            }
		}
}
