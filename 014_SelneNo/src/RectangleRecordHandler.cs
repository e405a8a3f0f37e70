using System;using SelneNo.FileFormats.Wmf.Objects;internal sealed
 class RectangleRecordHandler:WmfRecordHandler2{public override void SetRectangle(WmfObject graphicObject,WmfReader reader,WmfRecord record){WmfRectangle graphicRectangle=graphicObject
 as WmfRectangle;if(null==graphicRectangle)throw new ArgumentException(GetType().Name+StringDecoder.DecodeString(312920616)+graphicObject.GetType().Name);graphicRectangle.Rectangle
=reader.ReadBoundsFromEdges();}public override void ProcessRectangle(WmfObject graphicObject,BinaryStreamWriter writer){WmfRectangle rectangle=graphicObject as WmfRectangle;if(null==rectangle)throw new ArgumentException(
GetType().Name+StringDecoder.DecodeString(312920581)+graphicObject.GetType().Name);writer.WriteRectangleSwapped(rectangle.Rectangle);}}
