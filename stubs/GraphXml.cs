// A small stand-in for the diagram control the program was written against: saving the drawing
// as XML and reading it back. Each node's extra elements are written and read by the program
// through the WriteXMLNodeExtraData / ReadXMLNodeExtraData events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Alrerel.Graph
{
    public partial class TalGraph
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public void WriteXml(XmlWriter writer) { WriteXml(writer, false, false); }

        /// <summary>Writes the graph, or only the selected nodes (with their attached children)
        /// and the links between them.</summary>
        public void WriteXml(XmlWriter writer, bool selectionOnly, bool closeWriter)
        {
            HashSet<Node> outNodes = new HashSet<Node>();
            foreach (Node n in nodes)
                if (!selectionOnly || n.Selected) AddAttached(outNodes, n);
            Dictionary<Item, int> ids = new Dictionary<Item, int>();
            foreach (Node n in nodes)
                if (outNodes.Contains(n)) ids[n] = ids.Count;
            List<Link> outLinks = links.FindAll(l => ids.ContainsKey(l.Org) && ids.ContainsKey(l.Dst));
            foreach (Link l in outLinks) ids[l] = ids.Count;

            bool document = writer.WriteState == WriteState.Start;
            if (document) writer.WriteStartDocument();
            writer.WriteStartElement("Graph");
            foreach (Node n in nodes)
                if (ids.ContainsKey(n)) WriteNode(writer, n, ids[n], ids);
            foreach (Link l in outLinks) WriteLink(writer, l, ids);
            writer.WriteEndElement();
            if (document) writer.WriteEndDocument();
            writer.Flush();
            // The copy commands hand the memory stream itself to the clipboard, to be read from its start.
            XmlTextWriter tw = writer as XmlTextWriter;
            if (tw != null && tw.BaseStream is MemoryStream) tw.BaseStream.Position = 0;
            if (closeWriter) writer.Close();
        }

        private static void AddAttached(HashSet<Node> list, Node n)
        {
            if (!list.Add(n)) return;
            foreach (Node c in n.children)
                if (c.AttachmentStyle != AttachmentStyle.Free) AddAttached(list, c);
        }

        private void WriteNode(XmlWriter w, Node n, int id, Dictionary<Item, int> ids)
        {
            w.WriteStartElement("Node");
            w.WriteAttributeString("Id", Str(id));
            RectangleF r = n.Rect;
            w.WriteAttributeString("X", Str(r.X));
            w.WriteAttributeString("Y", Str(r.Y));
            w.WriteAttributeString("Width", Str(r.Width));
            w.WriteAttributeString("Height", Str(r.Height));
            w.WriteAttributeString("Shape", n.Shape.Style.ToString());
            w.WriteAttributeString("Orientation", n.Shape.Orientation.ToString());
            w.WriteAttributeString("FillColor", Str(n.FillColor.ToArgb()));
            w.WriteAttributeString("DrawColor", Str(n.DrawColor.ToArgb()));
            w.WriteAttributeString("TextColor", Str(n.TextColor.ToArgb()));
            w.WriteAttributeString("Alignment", n.Alignment.ToString());
            w.WriteAttributeString("AutoSize", n.AutoSize.ToString());
            w.WriteAttributeString("Shadow", n.Shadow.Style.ToString());
            w.WriteAttributeString("Attachment", n.AttachmentStyle.ToString());
            if (n.Parent != null && ids.ContainsKey(n.Parent)) w.WriteAttributeString("Parent", Str(ids[n.Parent]));
            if (n.Font != null) w.WriteAttributeString("Font", new FontConverter().ConvertToInvariantString(n.Font));
            w.WriteAttributeString("Flags", Flags(n.Logical, n.Transparent, n.Hidden, n.Selectable, n.XMoveable, n.YMoveable,
                n.XSizeable, n.YSizeable, n.LabelEdit, n.RemoveChildren));
            WriteCommon(w, n);
            GraphicsPath gp = n.Shape.GraphicsPath;
            if (gp != null && gp.PointCount > 0)
            {
                w.WriteStartElement("Path");
                PointF[] pts = gp.PathPoints;
                byte[] types = gp.PathTypes;
                for (int i = 0; i < pts.Length; i++)
                {
                    w.WriteStartElement("P");
                    w.WriteAttributeString("X", Str(pts[i].X));
                    w.WriteAttributeString("Y", Str(pts[i].Y));
                    w.WriteAttributeString("T", Str(types[i]));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteStartElement("ExtraData");
            if (WriteXMLNodeExtraData != null) WriteXMLNodeExtraData(this, new WriteXMLNodeExtraDataEventArgs(n, w));
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void WriteLink(XmlWriter w, Link l, Dictionary<Item, int> ids)
        {
            w.WriteStartElement("Link");
            w.WriteAttributeString("Id", Str(ids[l]));
            w.WriteAttributeString("Org", Str(ids[l.Org]));
            w.WriteAttributeString("Dst", Str(ids[l.Dst]));
            w.WriteAttributeString("Line", l.Line.Style.ToString());
            w.WriteAttributeString("Arrow", l.ArrowDst.Style.ToString());
            w.WriteAttributeString("ArrowFilled", l.ArrowDst.Filled ? "1" : "0");
            w.WriteAttributeString("ArrowAngle", l.ArrowDst.Angle.ToString());
            w.WriteAttributeString("EndCap", l.EndCap.ToString());
            w.WriteAttributeString("DrawColor", Str(l.DrawColor.ToArgb()));
            w.WriteAttributeString("Flags", Flags(l.Hidden, l.Selectable, l.AdjustOrg, l.AdjustDst));
            WriteCommon(w, l);
            foreach (PointF p in l.Points)
            {
                w.WriteStartElement("Point");
                w.WriteAttributeString("X", Str(p.X));
                w.WriteAttributeString("Y", Str(p.Y));
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>Text, tooltip, tag and the named properties.</summary>
        private static void WriteCommon(XmlWriter w, Item item)
        {
            w.WriteElementString("Text", item.Text);
            w.WriteElementString("Tooltip", item.Tooltip);
            if (item.Tag != null)
            {
                Type t = item.Tag.GetType();
                w.WriteStartElement("Tag");
                w.WriteAttributeString("Type", t.FullName + ", " + t.Assembly.GetName().Name);
                w.WriteString(Convert.ToString(item.Tag, Inv));
                w.WriteEndElement();
            }
            foreach (Property p in item.Properties)
            {
                w.WriteStartElement("Property");
                w.WriteAttributeString("Name", p.Name);
                w.WriteString(Convert.ToString(p.Value, Inv));
                w.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader) { ReadXml(reader, false, false, false); }

        /// <summary>Reads a graph written by WriteXml. Without merge the drawing is replaced (not
        /// undoable, the undo history is cleared); with merge the read items are added as an
        /// undoable change and become the selection.</summary>
        public void ReadXml(XmlReader reader, bool merge, bool closeReader, bool nodesOnly)
        {
            if (!merge)
            {
                Silent(() => { SelectedItems.Clear(); Nodes.Clear(); });
                undo.Clear();
            }
            List<Item> added = new List<Item>();
            noRecord += merge ? 0 : 1;
            try
            {
                reader.MoveToContent();
                if (reader.NodeType != XmlNodeType.Element || reader.Name != "Graph")
                    throw new XmlException("Not a diagram: the root element is not <Graph>.");
                Dictionary<string, Item> ids = new Dictionary<string, Item>();
                Dictionary<Node, string> parents = new Dictionary<Node, string>();
                bool empty = reader.IsEmptyElement;
                reader.Read();
                if (!empty)
                {
                    while (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        if (reader.Name == "Node") added.Add(ReadNode(reader, ids, parents));
                        else if (reader.Name == "Link" && !nodesOnly)
                        {
                            Link l = ReadLink(reader, ids);
                            if (l != null) added.Add(l);
                        }
                        else reader.Skip();
                    }
                    reader.ReadEndElement();
                }
                foreach (KeyValuePair<Node, string> kv in parents)
                {
                    Item p;
                    if (ids.TryGetValue(kv.Value, out p)) kv.Key.Parent = p;
                }
            }
            finally
            {
                noRecord -= merge ? 0 : 1;
                if (closeReader) reader.Close();
            }
            if (merge)
                foreach (Item i in added) i.Selected = true;
            UpdateExtent();
            Invalidate();
        }

        private Node ReadNode(XmlReader r, Dictionary<string, Item> ids, Dictionary<Node, string> parents)
        {
            Node n = new Node(Num(r, "X"), Num(r, "Y"), Num(r, "Width"), Num(r, "Height"));
            ids[r.GetAttribute("Id") ?? ids.Count.ToString(Inv)] = n;
            n.Shape.Style = Enum<ShapeStyle>(r, "Shape", n.Shape.Style);
            n.Shape.Orientation = Enum<ShapeOrientation>(r, "Orientation", n.Shape.Orientation);
            n.FillColor = Col(r, "FillColor", n.FillColor);
            n.DrawColor = Col(r, "DrawColor", n.DrawColor);
            n.TextColor = Col(r, "TextColor", n.TextColor);
            n.Alignment = Enum<Alignment>(r, "Alignment", n.Alignment);
            n.Shadow.Style = Enum<ShadowStyle>(r, "Shadow", n.Shadow.Style);
            n.AttachmentStyle = Enum<AttachmentStyle>(r, "Attachment", n.AttachmentStyle);
            string font = r.GetAttribute("Font");
            if (!string.IsNullOrEmpty(font)) n.Font = (Font)new FontConverter().ConvertFromInvariantString(font);
            string parent = r.GetAttribute("Parent");
            if (parent != null) parents[n] = parent;
            bool[] f = ReadFlags(r, 10);
            if (f != null)
            {
                n.Logical = f[0]; n.Transparent = f[1]; n.Hidden = f[2]; n.Selectable = f[3]; n.XMoveable = f[4];
                n.YMoveable = f[5]; n.XSizeable = f[6]; n.YSizeable = f[7]; n.LabelEdit = f[8]; n.RemoveChildren = f[9];
            }
            // AutoSize last: it would resize the node to its text.
            Alrerel.Graph.AutoSize autoSize = Enum(r, "AutoSize", Alrerel.Graph.AutoSize.None);
            ReadChildren(r, n, child =>
            {
                if (r.Name == "Path")
                {
                    List<PointF> pts = new List<PointF>();
                    List<byte> types = new List<byte>();
                    ReadChildren(r, null, p =>
                    {
                        pts.Add(new PointF(Num(r, "X"), Num(r, "Y")));
                        types.Add(byte.Parse(r.GetAttribute("T") ?? "1", Inv));
                        r.Skip();
                    });
                    n.Shape.GraphicsPath = new GraphicsPath(pts.ToArray(), types.ToArray());
                }
                else if (r.Name == "ExtraData") ReadExtraData(r, n);
                else r.Skip();
            });
            if (autoSize != Alrerel.Graph.AutoSize.None) n.AutoSize = autoSize;
            Nodes.Add(n);
            return n;
        }

        /// <summary>Offers each element inside ExtraData to the handlers; one nobody reads is skipped.</summary>
        private void ReadExtraData(XmlReader r, Node n)
        {
            if (r.IsEmptyElement) { r.Read(); return; }
            r.Read();
            IXmlLineInfo li = r as IXmlLineInfo;
            while (r.MoveToContent() == XmlNodeType.Element)
            {
                string name = r.Name;
                int depth = r.Depth;
                int line = li != null ? li.LineNumber : 0, pos = li != null ? li.LinePosition : 0;
                if (ReadXMLNodeExtraData != null) ReadXMLNodeExtraData(this, new ReadXMLNodeExtraDataEventArgs(n, r));
                bool untouched = r.NodeType == XmlNodeType.Element && r.Name == name && r.Depth == depth
                    && (li == null || (li.LineNumber == line && li.LinePosition == pos));
                if (untouched) r.Skip();
            }
            r.ReadEndElement();
        }

        private Link ReadLink(XmlReader r, Dictionary<string, Item> ids)
        {
            Item org, dst;
            if (!ids.TryGetValue(r.GetAttribute("Org") ?? "", out org) || !ids.TryGetValue(r.GetAttribute("Dst") ?? "", out dst)
                || !(org is Node) || !(dst is Node))
            {
                r.Skip();
                return null;
            }
            Link l = new Link();
            string id = r.GetAttribute("Id");
            if (id != null) ids[id] = l;
            l.Line.Style = Enum<LineStyle>(r, "Line", l.Line.Style);
            l.ArrowDst.Style = Enum<ArrowStyle>(r, "Arrow", l.ArrowDst.Style);
            l.ArrowDst.Filled = r.GetAttribute("ArrowFilled") != "0";
            l.ArrowDst.Angle = Enum(r, "ArrowAngle", l.ArrowDst.Angle);
            l.EndCap = Enum<LineCap>(r, "EndCap", l.EndCap);
            l.DrawColor = Col(r, "DrawColor", l.DrawColor);
            bool[] f = ReadFlags(r, 4);
            if (f != null) { l.Hidden = f[0]; l.Selectable = f[1]; l.AdjustOrg = f[2]; l.AdjustDst = f[3]; }
            List<PointF> pts = new List<PointF>();
            ReadChildren(r, l, child =>
            {
                if (r.Name == "Point") { pts.Add(new PointF(Num(r, "X"), Num(r, "Y"))); r.Skip(); }
                else r.Skip();
            });
            AddLink(l, (Node)org, (Node)dst);
            if (pts.Count >= 2) l.Points.list = pts;
            return l;
        }

        /// <summary>Reads the child elements of the current element: Text, Tooltip, Tag and
        /// Property into the item, any other to the given reader action.</summary>
        private static void ReadChildren(XmlReader r, Item item, System.Action<string> other)
        {
            if (r.IsEmptyElement) { r.Read(); return; }
            r.Read();
            while (r.MoveToContent() == XmlNodeType.Element)
            {
                if (item != null && r.Name == "Text") item.Text = r.ReadElementContentAsString();
                else if (item != null && r.Name == "Tooltip") item.Tooltip = r.ReadElementContentAsString();
                else if (item != null && r.Name == "Tag")
                {
                    string type = r.GetAttribute("Type");
                    item.Tag = ParseTag(type, r.ReadElementContentAsString());
                }
                else if (item != null && r.Name == "Property")
                {
                    string name = r.GetAttribute("Name");
                    item.Properties[name].Value = r.ReadElementContentAsString();
                }
                else other(r.Name);
            }
            r.ReadEndElement();
        }

        private static object ParseTag(string typeName, string text)
        {
            Type t = typeName == null ? null : Type.GetType(typeName, false);
            if (t == null && typeName != null)
            {
                string full = typeName.Split(',')[0];
                foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((t = a.GetType(full, false)) != null) break;
            }
            if (t == null) return text;
            if (t.IsEnum) return System.Enum.Parse(t, text);
            return Convert.ChangeType(text, t, Inv);
        }

        private static string Str(IConvertible v) { return v.ToString(Inv); }
        private static float Num(XmlReader r, string name) { return float.Parse(r.GetAttribute(name) ?? "0", Inv); }

        private static T Enum<T>(XmlReader r, string name, T def) where T : struct
        {
            T v;
            string s = r.GetAttribute(name);
            return s != null && System.Enum.TryParse(s, out v) ? v : def;
        }

        private static Color Col(XmlReader r, string name, Color def)
        {
            string s = r.GetAttribute(name);
            return s == null ? def : Color.FromArgb(int.Parse(s, Inv));
        }

        private static string Flags(params bool[] f)
        {
            char[] c = new char[f.Length];
            for (int i = 0; i < f.Length; i++) c[i] = f[i] ? '1' : '0';
            return new string(c);
        }

        private static bool[] ReadFlags(XmlReader r, int count)
        {
            string s = r.GetAttribute("Flags");
            if (s == null || s.Length < count) return null;
            bool[] f = new bool[count];
            for (int i = 0; i < count; i++) f[i] = s[i] == '1';
            return f;
        }
    }
}
