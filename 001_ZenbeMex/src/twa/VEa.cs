/*
 * Reads list definitions into the document. e walks the root element and passes picture bullets,
 * abstract lists and lists to their readers. reader.ca() collects picture-bullet ids so that a
 * level can refer to a bullet by position, and reader.Ta() maps each abstract id to the Qra built
 * for it, so that list elements can resolve their abstract reference. Both lookups see only
 * entries read earlier. ReadLevel and ReadLevelProperties fill a ListLevel, and the levelHasStart
 * field tells ReadList whether a start element was seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;

namespace twa
{
    internal sealed class VEa
    {
        #region Variables

        private readonly XEa paragraphPropertiesReader;
        private readonly gFa runPropertiesReader;
        private readonly cYa pictureReader;

        /// <summary>
        /// Reset to false by each ReadLevelProperties call and set true when a start element is
        /// read. ReadList also resets it before each override and checks it afterward.
        /// </summary>
        private bool levelHasStart;

        #endregion

        #region Construction

        internal VEa(XEa paragraphPropertiesReader, gFa runPropertiesReader, cYa pictureReader)
        {
            this.paragraphPropertiesReader = paragraphPropertiesReader;
            this.runPropertiesReader = runPropertiesReader;
            this.pictureReader = pictureReader;
        }
        
        #endregion

        #region Internal methods

        /// <summary>
        /// Returns without reading when reader.jb().x() holds or no element is found. Four child
        /// names are handled, one of which only stores an attribute on document.Lists. Any other
        /// child is skipped with Lua1RIg, and DEa1RIU runs after the loop.
        /// </summary>
        internal void e(DEa reader)
        {
            if (reader.jb().x())
            {
                return;
            }
            
            var listElement = reader.DEa1RIS(reader.y().o());
            if (listElement == null)
            {
                return;
            }
            
            while (listElement.d(iEb.i(-613390305)))
            {
                var name = listElement.z();
                
                if (name == iEb.i(-613297265))
                    this.ReadPictureBullet(reader);
                else if (name == iEb.i(-613297168))
                    this.ReadAbstractList(reader);
                else if (name == iEb.i(-613297182))
                    this.ReadList(reader);
                else if (name == iEb.i(-613297188))
                    reader.AEa1RIa().Lists.N((object)listElement.j(iEb.i(-613115067), 0));
                else listElement.Lua1RIg();
            }

            reader.DEa1RIU();
        }

        #endregion

        #region Private methods

        #region Private methods: picture bullets

        /// <summary>
        /// The id attribute (default 0) is appended to reader.ca() before the shapes are read, so
        /// reading order fixes its position there. Each shape is then added to the document's list
        /// collection.
        /// </summary>
        private void ReadPictureBullet(DEa reader)
        {
            var element = reader.AEa1RIb();
            var num = element.j(iEb.i(-613297212), 0);

            reader.ca().Add(num);

            var drawingsLevel = this.ReadBulletShapes(reader);

            foreach (var drawing in drawingsLevel)
            {
                reader.AEa1RIa().Lists.Q((ZenbeMex.Drawing.Shape)drawing);
            }
        }
        
        /// <summary>
        /// Reads every child of the current element and returns the shapes found. One kind of child
        /// is read by pictureReader and is skipped when that reader is null.
        /// </summary>
        private List<ShapeBase> ReadBulletShapes(DEa reader)
        {
            var parentElement = reader.AEa1RIb();
            var name = parentElement.z();
            var resultList = new List<ShapeBase>();

            while (parentElement.d(name))
            {
                var str = parentElement.z();

                if (str == iEb.i(-612971447))
                {
                    if (this.pictureReader == null)
                    {
                        parentElement.Lua1RIg();
                    }
                    else
                    {
                        resultList.AddRange(this.pictureReader.cYa1RIa(reader));
                    }
                }
                else if (str == iEb.i(-613410761))
                {
                    // The child is parsed into a temporary paragraph. Its shapes are detached and
                    // collected, and the paragraph is then removed, so only the shapes remain.
                    var paragraphEx = new Paragraph(reader.AEa1RIa());
                    reader.ha(paragraphEx);
                    cFa.E().w(reader, new jbb());
                    reader.la(NodeType.Paragraph);

                    foreach (Node childNode in paragraphEx.GetChildNodes(NodeType.Any, false))
                    {
                        var shape2 = childNode as ZenbeMex.Drawing.Shape;
                        
                        if (shape2 != null)
                        {
                            childNode.Remove();
                            resultList.Add((ShapeBase)shape2);
                        }
                    }

                    paragraphEx.Remove();
                }
                else if (str == iEb.i(-613414494))
                {
                    // Shapes read this way are also removed from the document's children, so they
                    // live only in the returned list.
                    var shape1 = ((CEa)reader).CEa1RIa(new jbb());
                    reader.AEa1RIa().RemoveChild<ShapeBase>(shape1);
                    resultList.Add(shape1);
                }
                else
                {
                    parentElement.Lua1RIg();
                }
            }

            return resultList;
        }

        #endregion

        /// <summary>
        /// Reads AbstractList element
        /// </summary>
        private void ReadAbstractList(DEa reader)
        {
            // Gathers the abstract list's attributes and children into locals, building the Qra
            // lazily, and finally maps the abstract id to a list in reader.Ta().
            var listElement = reader.AEa1RIb();
            var document = reader.AEa1RIa();

            var abstractId = 0;
            var listId = 0;
            var hasListId = false;
            var listType = zenrator.HybridMultilevel;
            var templateCode = 0;
            var listName = (string)null;
            var styleLink = (string)null;
            Qra qra = null;
            var restart = false;

            // Attribute pass. The id attribute ends the whole read at once when
            // IsKnownAbstractList reports the id as mapped. The restart attribute also sets
            // reader.kb().x(true).
            while (((Lua)listElement).r())
            {
                var str = listElement.z();
                if (str == iEb.i(-613297365))
                {
                    abstractId = listElement.H();
                    if (!IsKnownAbstractList(reader, abstractId))
                    {
                        continue;
                    }

                    return;
                }

                if (str != iEb.i(-613297377))
                {
                    continue;
                }

                reader.kb().x(true);
                restart = listElement.Lua1RIu();
            }

            var level = 0;
            
            while (listElement.d(iEb.i(-613297168)))
            {
                var name = listElement.z();
                
                // A list id read after the first level element is pushed into the Qra that already
                // exists.
                if (name == iEb.i(-613297282))
                {
                    hasListId = true;
                    listId = Nua.l(listElement.t());

                    if (qra != null)
                    {
                        qra.q(listId);
                    }
                }
                else if (name == iEb.i(-613297301))
                {
                    templateCode = Nua.l(listElement.t());
                }
                else if (name == iEb.i(-612926691))
                {
                    listName = listElement.t();
                }
                else if (name == iEb.i(-613297308))
                {
                    listType = YDa.g(listElement.t());
                }
                else if (name == iEb.i(-613297333))
                {
                    styleLink = listElement.t();
                }
                else if (name == iEb.i(-613297477))
                {
                    styleLink = listElement.t();
                }
                else if (name == iEb.i(-613089674))
                {
                    // The Qra is built at the first level element from the id, type and template
                    // code read so far. Of the values read later, only the list id reaches it.
                    if (qra == null)
                    {
                        qra = new Qra(document, listId, listType, templateCode);
                        qra.y(listName);
                    }

                    var levelIndex = listElement.j(iEb.i(-613297492), 0);

                    // Single-level lists keep only level 0, and higher levels are skipped unread.
                    if (listType == zenrator.SingleLevel && levelIndex > 0)
                    {
                        listElement.Lua1RIg();
                        continue;
                    }

                    // An index of -1 after an earlier level blanks level 0's number style and
                    // format, calls na().Df1RIg, and skips the element. A -1 on the first level is
                    // read as level 0.
                    if (levelIndex == -1 && level > 0)
                    {
                        qra.D()[0].NumberStyle = NumberStyle.None;
                        qra.D()[0].NumberFormat = string.Empty;
                        qra.D()[0].na().Df1RIg();
                        reader.AEa1RIb().Lua1RIg();
                    }
                    else
                    {
                        if (levelIndex == -1)
                        {
                            levelIndex = 0;
                        }
                            
                        this.ReadLevel(qra.D()[levelIndex], reader);
                    }

                    // Counts level elements, including -1 ones, but not those dropped for
                    // single-level lists.
                    ++level;
                }
                else
                {
                    listElement.Lua1RIg();
                }
            }

            // If the document already holds a list with this id, the abstract id is mapped to that
            // list and whatever was built here is discarded.
            var list = document.Lists.r(listId);
            
            if (list != null)
            {
                reader.Ta()[abstractId] = list;
                return;
            }

            if (qra == null)
            {
                qra = new Qra(document, listId, listType, templateCode);
                qra.y(listName);
            }

            // Without an id element, a fresh id comes from document.Lists.y().
            if (!hasListId)
            {
                listId = document.Lists.y();
                qra.q(listId);
            }

            if (styleLink != null)
            {
                qra.s(reader.zEa1RIa(styleLink, 12));
            }

            qra.C(restart);
            
            document.Lists.p(qra);
                    
            reader.Ta()[abstractId] = qra;
        }
        
        /// <summary>
        /// Reads the tentative attribute, then resets StartAt to 0 before the child properties, so
        /// a level without a start element ends with 0.
        /// </summary>
        private void ReadLevel(ListLevel docLevel, DEa reader)
        {
            var iFileAccess = reader.AEa1RIb();
            var isTentative = false;

            while (((Lua)iFileAccess).r())
            {
                var str = iFileAccess.z();
                if (str != iEb.i(-613297511))
                {
                    if (str != iEb.i(-613297518))
                        continue;
                    
                    isTentative = iFileAccess.Lua1RIu();
                    
                    continue;
                }

                Nua.l(((Lua)iFileAccess).B());
            }
            
            iFileAccess.q();
            
            docLevel.a = isTentative;
            docLevel.StartAt = 0;
            
            this.ReadLevelProperties(docLevel, reader);
        }

        /// <summary>
        /// Reads the children of the current element into docLevel. It is also called again for an
        /// accepted choice and for fallback content inside alternate content.
        /// </summary>
        private void ReadLevelProperties(ListLevel docLevel, DEa reader)
        {
            var fileAccess = reader.AEa1RIb();
            var context = reader.kb();
            var name = fileAccess.z();

            this.levelHasStart = false;

            while (fileAccess.d(name))
            {
                var str1 = fileAccess.z();

                if (str1 == iEb.i(-613182570))
                {
                    docLevel.G(fileAccess.u());
                    this.levelHasStart = true;
                }
                else if (str1 == iEb.i(-613412605))
                {
                    docLevel.NumberStyle = Gva.N(fileAccess.t());
                    if (docLevel.NumberStyle == NumberStyle.Custom)
                    {
                        docLevel.O(fileAccess.i(iEb.i(-613291956), string.Empty));
                    }
                }
                else if (str1 == iEb.i(-613297447))
                {
                    // Stores one less than the element's value: 1 becomes 0.
                    docLevel.H(fileAccess.u() - 1);
                }
                else if (str1 == iEb.i(-613297430))
                {
                    docLevel.I(reader.zEa1RIa(fileAccess.t(), 12287));
                }
                else if (str1 == iEb.i(-613297534))
                {
                    docLevel.IsLegal = fileAccess.r();
                }
                else if (str1 == iEb.i(-613297464))
                {
                    docLevel.TrailingCharacter = YDa.e(fileAccess.t());
                }
                else if (str1 == iEb.i(-613297467))
                {
                    // The value attribute goes through ConvertLevelText. A second attribute, when
                    // true, sets empty text instead.
                    while (((Lua)fileAccess).r())
                    {
                        var str2 = fileAccess.z();
                        if (str2 == iEb.i(-613115067))
                        {
                            docLevel.N(ConvertLevelText(((Lua)fileAccess).B()));
                        }
                        else if (str2 == iEb.i(-612981280) && fileAccess.Lua1RIu())
                        {
                            docLevel.N(string.Empty);
                        }
                    }
                }
                else if (str1 == iEb.i(-613297613))
                {
                    // The raw value is set first and replaced by its position in reader.ca() when
                    // C() is found there. With ca() holding [5, 9] and C() 9, J receives 1.
                    docLevel.J(fileAccess.u());
                    var index = reader.ca().IndexOf(docLevel.C());
                    if (index >= 0)
                    {
                        docLevel.J(index);
                    }
                }
                else if (str1 == iEb.i(-613183446))
                {
                    while (((Lua)fileAccess).r())
                    {
                        var str2 = fileAccess.z();
                        if (str2 == iEb.i(-613183446))
                            docLevel.fa(fileAccess.Lua1RIu());
                        else if (str2 == iEb.i(-613297626))
                            docLevel.K(fileAccess.I(context));
                        else if (str2 == iEb.i(-613297656))
                            docLevel.L(fileAccess.I(context));
                    }
                }
                else if (str1 == iEb.i(-613297410))
                {
                    docLevel.Alignment = YDa.c(fileAccess.t(), context);
                }
                else if (str1 == iEb.i(-613352886))
                {
                    this.paragraphPropertiesReader.c(reader, docLevel.na(), docLevel.oa());
                }
                else if (str1 == iEb.i(-613352355))
                {
                    this.runPropertiesReader.fFa1RIa(reader, docLevel.oa());
                }
                else if (str1 == iEb.i(-613410761))
                {
                    this.ReadAlternateContent(docLevel, reader);
                }
                else
                {
                    fileAccess.Lua1RIg();
                }
            }
        }

        /// <summary>
        /// Only the first choice whose condition holds is read, and later choices are skipped. The
        /// fallback is read only when no choice held, and other children raise an UnexpectedContent
        /// warning.
        /// </summary>
        private void ReadAlternateContent(ListLevel docLevel, DEa reader)
        {
            var fileAccess = reader.AEa1RIb();
            var flag = false;
            
            while (fileAccess.d(iEb.i(-613410761)))
            {
                var name = fileAccess.z();
                if (name == iEb.i(-613410788))
                {
                    if (!flag)
                    {
                        flag = this.ReadChoice(docLevel, reader);
                    }
                    else
                    {
                        fileAccess.Lua1RIg();
                    }
                }
                else if (name == iEb.i(-613410805))
                {
                    if (!flag)
                    {
                        this.ReadLevelProperties(docLevel, reader);
                    }
                    else
                    {
                        fileAccess.k();
                    }
                }
                else
                {
                    fileAccess.n(WarningType.UnexpectedContent, WarningSource.Docx, fileAccess.z());
                }
            }
        }

        /// <summary>
        /// The condition attribute must pass VO.d and then hFa.L on the value from M, and other
        /// attributes raise warnings. The content is read as level properties when accepted and
        /// skipped otherwise. The returned flag tells the caller to ignore later choices and the
        /// fallback.
        /// </summary>
        private bool ReadChoice(ListLevel docLevel, DEa reader)
        {
            var flag = false;
            var fileAccess = reader.AEa1RIb();
            
            while (((Lua)fileAccess).r())
            {
                if (fileAccess.z() == iEb.i(-613358358))
                {
                    var s = ((Lua)fileAccess).B();
                    flag = VO.d(s) && hFa.L(fileAccess.M(s));
                }
                else
                {
                    fileAccess.o(WarningType.UnexpectedContent, WarningSource.Docx, fileAccess.z());
                }
            }
            
            fileAccess.q();
            
            if (flag)
                this.ReadLevelProperties(docLevel, reader);
            else
                fileAccess.Lua1RIg();

            return flag;
        }

        /// <summary>
        /// Reads a List element
        /// </summary>
        private void ReadList(DEa reader)
        {
            // Creates the list from its id attribute and a second attribute passed to m. It links
            // the list to an abstract list when the reference resolves, collects the level
            // overrides, fills in start defaults, and adds the list to the document.
            var fileAccess = reader.AEa1RIb();
            var document = reader.AEa1RIa();
            
            var Dp = fileAccess.j(iEb.i(-613297539), 0);
            var list = new ZenbeMex.Lists.List(document, Dp);
            list.m(fileAccess.j(iEb.i(-613376266), 0));

            while (fileAccess.d(iEb.i(-613297182)))
            {
                var name1 = fileAccess.z();
                if (name1 == iEb.i(-613297365))
                {
                    // An unresolved reference leaves l() unset on the list.
                    var qra = sh.a<int, Qra>(reader.Ta(), fileAccess.u());

                    if (qra != null)
                    {
                        list.l(qra.n());
                    }
                }
                else if (name1 == iEb.i(-613297559))
                {
                    var j = fileAccess.j(iEb.i(-613297492), 0);
                    var wra = new Wra(document, j) {
                        b = false,
                        c = false,
                    };
                    // Reset so that the check below sees only a start element inside this
                    // override's own level.
                    this.levelHasStart = false;

                    while (fileAccess.d(iEb.i(-613297559)))
                    {
                        var name2 = fileAccess.z();
                        if (name2 == iEb.i(-613297573))
                        {
                            wra.b = true;
                            wra.a = fileAccess.u();
                        }
                        else if (name2 == iEb.i(-613089674))
                        {
                            wra.c = true;
                            this.ReadLevel(wra.i(), reader);
                        }
                        else
                        {
                            fileAccess.Lua1RIg();
                        }
                    }

                    // The override's start reaches the level only when the level had no start
                    // element of its own and ListLevel.V accepts the value. An override starting
                    // at 4 on a level without a start gives StartAt 4.
                    if (!this.levelHasStart && wra.b && ListLevel.V(wra.a))
                    {
                        wra.i().StartAt = wra.a;
                    }

                    list.n().c(wra);
                }
                else
                {
                    fileAccess.Lua1RIg();
                }
            }

            // Runs after all overrides are collected, because it looks at them as a group.
            ApplyStartOverrides(list);
            
            document.Lists.o(list);
        }

        /// <summary>
        /// Replaces each placeholder made of the prefix string and a number n from 1 to 10 with the
        /// character whose code is n - 1. The prefix followed by 2 becomes character 1.
        /// </summary>
        private static string ConvertLevelText(string str)
        {
            for (var index = 0; index < 10; ++index)
            {
                str = str.Replace(iEb.i(-612978616) + (index + 1).ToString(), ((char)index).ToString());
            }

            return str;
        }

        /// <summary>
        /// Nonzero ids always give false. Only id 0 is looked up in reader.Ta().
        /// </summary>
        private static bool IsKnownAbstractList(DEa reader, int Dp)
        {
            if (Dp != 0)
                return false;
            
            return reader.Ta().ContainsKey(Dp);
        }

        /// <summary>
        /// When any override carries a start value, every other override is marked as having one,
        /// with value 0. If overrides exist for levels 0 and 1 and only level 1 starts at 3, level
        /// 0 gets an explicit 0.
        /// </summary>
        private static void ApplyStartOverrides(ZenbeMex.Lists.List list)
        {
            if (!HasStartOverride(list))
            {
                return;
            }

            foreach (Wra wra in list.n())
            {
                if (wra.b)
                {
                    continue;
                }

                wra.a = 0;
                wra.b = true;
            }
        }

        /// <summary>
        /// True when any override has b set. An empty list gives false.
        /// </summary>
        private static bool HasStartOverride(ZenbeMex.Lists.List list)
        {
            var flag = false;
            
            foreach (Wra wra in list.n())
            {
                if (!wra.b)
                {
                    continue;
                }

                flag = true;
            }

            return flag;
        }
        
        #endregion
    }
}
