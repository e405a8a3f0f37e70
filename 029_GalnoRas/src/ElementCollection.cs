/*
 * A plain list of DocumentState items with no added behaviour.
 */
using System.Collections.Generic;
internal sealed class ElementCollection:System.Collections.Generic.List<DocumentState>
{public ElementCollection()
                {
                    return;
                }}
