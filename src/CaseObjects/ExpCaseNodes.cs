/*
 * Builds the nodes of a case diagram on an ExpFlow, with one static factory per element kind,
 * using the graph library's Node type. Each factory creates a main node at the given point, sets
 * its shape, Tag and Tooltip (and, for events and gates, string-valued Properties), and adds it to
 * caseFlow.Nodes. Decorations are further nodes added to the same collection and tied to the main
 * node through Parent. These include module-identifier strips, corner boxes, wave lines and the
 * "n" label, and most are locked against moving, resizing or selection. Link markers are placed
 * from the centres of two existing nodes, and GetSubAliasStr turns an encoded limit string into
 * display text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Alrerel.Graph;
using pledit.Flow;

namespace pledit.CaseObjects
{
    /// <summary>
    /// Holds no fields, so the methods share nothing except the ExpFlow passed into each call.
    /// </summary>
    public class ExpCaseNodes
    {
        /// <summary>
        /// Creates an event node of the shared event size at pt, with sNodeName as its text and
        /// sNote as its tooltip. nNodeType 0 gives a circle and any other value gives a rectangle,
        /// but the Tag is BASICEVENT either way. Code that must tell the kinds apart has to read
        /// the Type property. Level, Type and EnumIndex are stored as decimal strings, so nLevel 2
        /// becomes "2".
        /// </summary>
        public static Node CreateBaseNode(ExpFlow caseFlow,int nLevel,Point pt, string sNodeName, int nNodeType, int nEnumIndex, String sNote)
        {
            Node ndNode = null;

            ndNode = new Node((float)(pt.X), (float)(pt.Y),
                Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT,
                sNodeName);

            

            if (nNodeType == 0) //基本
            {
                ndNode.Shape.Style = ShapeStyle.Circle;
            }
            else//未展开
            {
                ndNode.Shape.Style = ShapeStyle.Rectangle;
            }

            ndNode.Tag = Constants.YtEventType.BASICEVENT;
            ndNode.Tooltip = sNote;
            ndNode.Properties["Level"].Value = Convert.ToString(nLevel);
            ndNode.Properties["Type"].Value = Convert.ToString(nNodeType);
            ndNode.Properties["EnumIndex"].Value = Convert.ToString(nEnumIndex);


            // Label editing is off, so the name can only change through code.
            ndNode.LabelEdit = false;

            caseFlow.Nodes.Add(ndNode);

            return ndNode;
        }

        /// <summary>
        /// Creates a 160x80 shadowed rectangle for the away-goal element. The tooltip is set before
        /// CreateModuleIdentifier runs because that method chooses the strip layout by comparing
        /// the tooltip. Here it is not M_AWAY_SOLUTION, so the strip takes the lower two fifths.
        /// </summary>
        private static Node CreateAwayGoalNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 160, 80, Constants.M_AWAY_GOAL);
            node.Alignment = Alignment.CenterCenter;
            node.Shape.Style = ShapeStyle.Rectangle;
            node.Shadow.Style = ShadowStyle.Se;

            node.Tag = Constants.NodeTag.M_AWAY_GOAL;
            node.Tooltip = Constants.M_AWAY_GOAL;
            caseFlow.Nodes.Add(node);

            CreateModuleIdentifier(caseFlow, node );

            return node;
        }

        /// <summary>
        /// Adds a locked, label-editable strip showing "&lt;Module identifier&gt;" across nodePara,
        /// then a grey box inside the strip and a smaller grey box on that box's top edge. Each is
        /// parented to the one before it. The layout depends on nodePara.Tooltip, so the tooltip
        /// must be assigned first.
        /// </summary>
        private static void CreateModuleIdentifier(ExpFlow caseFlow,Node nodePara)
        {
            Node ndRemindNode = null;
            // Away-solution nodes get a strip starting at half height and one fifth tall. Every
            // other node gets one starting three fifths down and two fifths tall, ending at the
            // node's bottom edge. For a 160x80 node at y 0, that strip spans y 48 to 80 and is 160
            // wide.
            if (nodePara.Tooltip == Constants.M_AWAY_SOLUTION)
            {
                ndRemindNode = new Node(nodePara.Location.X, nodePara.Location.Y + nodePara.Size.Height / 2,
                    nodePara.Size.Width, nodePara.Size.Height * 1 / 5);

            }
            else
            {
                ndRemindNode = new Node(nodePara.Location.X, nodePara.Location.Y + nodePara.Size.Height * 3 / 5,
                    nodePara.Size.Width, nodePara.Size.Height * 2 / 5);
            }

            caseFlow.Nodes.Add(ndRemindNode);

            ndRemindNode.Shape.Style = ShapeStyle.Rectangle;
            ndRemindNode.XMoveable = false;
            ndRemindNode.YMoveable = false;
            ndRemindNode.XSizeable = false;
            ndRemindNode.YSizeable = false;
            ndRemindNode.LabelEdit = true;




            ndRemindNode.Parent = nodePara;
            ndRemindNode.Text = "<Module identifier>";
            ndRemindNode.Tooltip = Constants.M_MODULE_IDENTITY;
            ndRemindNode.Tag = Constants.NodeTag.M_MODULE_IDENTITY;
            ndRemindNode.Alignment = Alignment.BottomLeft;
            ndRemindNode.AttachmentStyle = AttachmentStyle.Free;


            // The grey box is inset one twentieth of the strip width from its left edge (8 for a
            // 160-wide strip) and one third of the strip height down. It is one sixth as wide and
            // half as tall as the strip.
            Node ndRemindSubNode = new Node(ndRemindNode.Location.X + ndRemindNode.Size.Width / 20, ndRemindNode.Location.Y + ndRemindNode.Size.Height / 3,
                  ndRemindNode.Size.Width / 6, ndRemindNode.Size.Height / 2);

            ndRemindSubNode.Shape.Style = ShapeStyle.Rectangle;
            ndRemindSubNode.FillColor = Color.LightGray;
            ndRemindSubNode.XMoveable = false;
            ndRemindSubNode.YMoveable = false;
            ndRemindSubNode.XSizeable = false;
            ndRemindSubNode.YSizeable = false;
            ndRemindSubNode.LabelEdit = true;
            ndRemindSubNode.Selectable = false;

            caseFlow.Nodes.Add(ndRemindSubNode);
            ndRemindSubNode.Parent = ndRemindNode;
            ndRemindSubNode.AttachmentStyle = AttachmentStyle.Free;


            // This box is aligned with the grey box's left edge and raised by a third of its
            // height, and is a third of its width and height, so it sits on top of the grey box
            // like a tab.
            Node ndRemindSubNodeFor = new Node(ndRemindSubNode.Location.X, ndRemindSubNode.Location.Y - ndRemindSubNode.Size.Height / 3,
                ndRemindSubNode.Size.Width / 3, ndRemindSubNode.Size.Height / 3);
             
            caseFlow.Nodes.Add(ndRemindSubNodeFor);

            ndRemindSubNodeFor.Shape.Style = ShapeStyle.Rectangle;
            ndRemindSubNodeFor.FillColor = Color.LightGray;
            ndRemindSubNodeFor.XMoveable = false;
            ndRemindSubNodeFor.YMoveable = false;
            ndRemindSubNodeFor.XSizeable = false;
            ndRemindSubNodeFor.YSizeable = false;
            ndRemindSubNodeFor.LabelEdit = true;
            ndRemindSubNodeFor.Selectable = false;
            ndRemindSubNodeFor.Parent = ndRemindSubNode;
            ndRemindSubNodeFor.AttachmentStyle = AttachmentStyle.Free;
        }

        /// <summary>
        /// Creates a 100x40 shadowed rectangle and a small box placed directly above its top-left
        /// corner. The box is one third of the node's width and height, locked in place and size,
        /// and parented to the node.
        /// </summary>
        private static Node CreateModuleNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 100, 40,Constants.M_MODULE);

            node.Shape.Style = ShapeStyle.Rectangle;
            node.Shadow.Style = ShadowStyle.Se;
            node.Tag = Constants.NodeTag.M_MODULE;
            node.Tooltip = Constants.M_MODULE;

            caseFlow.Nodes.Add(node);

            Node ndRemindNode = new Node(pt.X, pt.Y - node.Size.Height / 3,
                 node.Size.Width / 3, node.Size.Height / 3);
            caseFlow.Nodes.Add(ndRemindNode);
            ndRemindNode.Shape.Style = ShapeStyle.Rectangle;
            ndRemindNode.XMoveable = false;
            ndRemindNode.YMoveable = false;
            ndRemindNode.XSizeable = false;
            ndRemindNode.YSizeable = false;
            ndRemindNode.LabelEdit = true;
            ndRemindNode.Parent = node;

            return node;
        }

        /// <summary>
        /// Creates a 100x40 rectangle with two unselectable corner boxes, each a third of its width
        /// and height. One sits above the top-left corner and is tagged NORTH_WEST; the other sits
        /// below the bottom-right corner and is tagged SOUTH_EAST.
        /// </summary>
        private static Node CreateContractNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 100, 40, Constants.M_CONTRACT);

            node.Shape.Style = ShapeStyle.Rectangle;
            node.Tag = Constants.NodeTag.M_CONTRACT;
            node.Tooltip = Constants.M_CONTRACT;

            caseFlow.Nodes.Add(node);

            Node ndRemindNode = new Node(pt.X, pt.Y - node.Size.Height / 3,
                node.Size.Width / 3, node.Size.Height / 3);
            caseFlow.Nodes.Add(ndRemindNode);
            ndRemindNode.Shape.Style = ShapeStyle.Rectangle;
            ndRemindNode.Tag = Constants.Location.NORTH_WEST;
            ndRemindNode.Selectable = false;
            ndRemindNode.Parent = node;


            // An x offset of two thirds of the width plus a box one third wide ends flush with the
            // right edge; a y of pt.Y plus the height starts just below the node.
            Node ndRemindNode2 = new Node(pt.X + node.Size.Width * 2 / 3, pt.Y + node.Size.Height,
              node.Size.Width / 3, node.Size.Height / 3);
            caseFlow.Nodes.Add(ndRemindNode2);
            ndRemindNode2.Shape.Style = ShapeStyle.Rectangle;
            ndRemindNode2.Tag = Constants.Location.SOUTH_EAST;
            ndRemindNode2.Selectable = false;
            ndRemindNode2.Parent = node;

            return node;
        }

        /// <summary>
        /// Creates a 160x80 landscape capsule with a shadow, then adds the module-identifier strip
        /// in its lower two fifths, since its tooltip is not M_AWAY_SOLUTION.
        /// </summary>
        private static Node CreateAwayContextNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 160, 80, Constants.M_AWAY_CONTEXT);
            node.Shape.Style = ShapeStyle.Capsule;
            node.Shape.Orientation = ShapeOrientation.Landscape;
            node.Shadow.Style = ShadowStyle.Se;

            node.Tag = Constants.NodeTag.M_AWAY_CONTEXT;
            node.Tooltip = Constants.M_AWAY_CONTEXT;

            caseFlow.Nodes.Add(node);
            CreateModuleIdentifier(caseFlow, node);
            return node;
        }

        /// <summary>
        /// Creates a 160x160 node drawn from a custom path, with its text at the bottom centre and
        /// a module-identifier strip.
        /// </summary>
        private static Node CreateAwaySolutionNode(ExpFlow caseFlow, Point pt)
        {
            GraphicsPath ArrowGraphicsPath = new GraphicsPath();
            // In GDI+, angles run clockwise, so a pie starting at 0 degrees and sweeping 180 is
            // the lower half of a 60x60 circle, a bowl shape.
            ArrowGraphicsPath.AddPie(0, 0, 60, 60, 0, 180);
            ArrowGraphicsPath.CloseFigure();
            ArrowGraphicsPath.FillMode = FillMode.Alternate;

            Node node = new Node((float)(pt.X), (float)(pt.Y), 160, 160);
            node.Text = Constants.M_AWAY_SOLUTION;
            node.Alignment = Alignment.BottomCenter;
            node.Shape.Style = ShapeStyle.GraphicsPath;
            node.Shape.GraphicsPath = ArrowGraphicsPath;
            node.Shadow.Style = ShadowStyle.Se;
            node.Shape.Orientation = ShapeOrientation.Portrait;

            node.Tag = Constants.NodeTag.M_AWAY_SOLUTION;
            // CreateModuleIdentifier checks this tooltip to give this node the half-height,
            // one-fifth-tall strip.
            node.Tooltip = Constants.M_AWAY_SOLUTION;

            caseFlow.Nodes.Add(node);
            CreateModuleIdentifier(caseFlow, node);
            return node;
        }

        /// <summary>
        /// Public entry that attaches a wave-line marker to ndNode at the node's location,
        /// truncated to whole pixels; the initial 300,200 is overwritten before use.
        /// </summary>
        public static void ConstructWaveLineToNode(ExpFlow caseFlow, Node ndNode)
        {
            Point ptLabel = new Point(300, 200);
            ptLabel.X = (int)ndNode.Location.X;
            ptLabel.Y = (int)ndNode.Location.Y;

            AttchWaveLineToNode(caseFlow, ndNode, ptLabel);

        }

        /// <summary>
        /// Builds a small wavy glyph as a child node of ndNode. The offsets use the gate size
        /// constants rather than ndNode's own size, so the glyph lands near the centre only of
        /// gate-sized nodes.
        /// </summary>
        private static void AttchWaveLineToNode(ExpFlow caseFlow, Node ndNode, Point pt)
        {
            GraphicsPath ArrowGraphicsPath = new GraphicsPath();

            Point pt1 = new Point(5, 3);
            Point pt2 = new Point(10, 0);
            Point pt3 = new Point(15, 6);
            Point pt4 = new Point(20, 3);

            Point[] ccPt = { pt1, pt2, pt3, pt4 };

            // AddCurve with offset 0 and 3 segments draws a cardinal spline through all four
            // points, which span x 5 to 20 and y 0 to 6. The tension of 0.8 sets how rounded the
            // bends are.
            ArrowGraphicsPath.AddCurve(ccPt, 0, 3, 0.8f);

            ArrowGraphicsPath.FillMode = FillMode.Alternate;

            // The 30x6 glyph is shifted left 18 and up 3 from half the gate size. If the gate
            // width were 60, its left edge would be at pt.X + 12.
            Node ndcLabel = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 18,
                                     pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3,
                                     30, 6);
            caseFlow.Nodes.Add(ndcLabel);

            ndcLabel.Shape.Style = ShapeStyle.GraphicsPath;
            ndcLabel.Shape.GraphicsPath = ArrowGraphicsPath;
            ndcLabel.Parent = ndNode;
            ndcLabel.Selectable = false;
        }

        /// <summary>
        /// Builds a child node of ndNode whose shape is the text "r/N" converted to a path. It sits
        /// in a 20x15 box shifted left 12 and up 8 from half the gate size.
        /// </summary>
        private static void AttchDecSignToNode(ExpFlow caseFlow, Node ndNode, Point pt)
        {
            GraphicsPath StringGraphicsPath = new GraphicsPath();

            String text = @"r/N";
            // The FontFamily constructor throws ArgumentException when no font of this name is
            // installed, so the whole call fails on such a machine.
            FontFamily family = new FontFamily("Calibri Light");
            // Style 0 is FontStyle.Regular, and emSize 12 is the em height in path units.
            int style = 0;
            int emSize = 12;
            Point oirgin = new Point(0, 0);
            StringFormat format = StringFormat.GenericDefault;

            StringGraphicsPath.AddString(text, family, style, emSize,
                                        oirgin, format);

            Node ndcLabel = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 12,
                                     pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 8,
                                     20, 15);
            caseFlow.Nodes.Add(ndcLabel);

            ndcLabel.Shape.Style = ShapeStyle.GraphicsPath;

            ndcLabel.Shape.GraphicsPath = StringGraphicsPath;
            ndcLabel.Parent = ndNode;
            ndcLabel.Selectable = false;
        }

        /// <summary>
        /// Creates the optional marker as a 40x40 ellipse filled black.
        /// </summary>
        private static Node CreateOptionalNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 40,40);
                     
            node.Tooltip = Constants.P_OPTIONAL;

            node.Shape.Style = ShapeStyle.Ellipse;
            node.FillColor = Color.Black;
            node.Tag = Constants.NodeTag.P_OPTIONAL;
            
            caseFlow.Nodes.Add(node);

            return node;
        }

        /// <summary>
        /// Creates a 15x15 quarter-circle marker for the undeveloped-and-uninstantiated case. The
        /// two single-case markers that follow differ from it only in shape (ellipse or
        /// parallelogram), tooltip and tag.
        /// </summary>
        private static Node CreateUndevelopedAndUninstantiatedNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 15, 15);

            node.Tooltip = Constants.P_UNDEVELOPEDANDUNINSTANTIATED;

            node.Shape.Style = ShapeStyle.QuarterCircle;
            node.Tag = Constants.NodeTag.P_UNDEVELOPEDANDUNINSTANTIATED;

            caseFlow.Nodes.Add(node);

            return node;
        }

        

        private static Node CreateUndevelopedNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 15, 15);

            node.Tooltip = Constants.P_UNDEVELOPED;

            node.Shape.Style = ShapeStyle.Ellipse;
            node.Tag = Constants.NodeTag.P_UNDEVELOPED;

            caseFlow.Nodes.Add(node);

            return node;
        }

        private static Node CreateUninstantiatedNode(ExpFlow caseFlow, Point pt)
        {
            Node node = new Node((float)(pt.X), (float)(pt.Y), 15, 15);

            node.Tooltip = Constants.P_UNINSTANTIATED;

            node.Shape.Style = ShapeStyle.Parallelogram;
            node.Tag = Constants.NodeTag.P_UNINSTANTIATED;

            caseFlow.Nodes.Add(node);

            return node;
        }

        /// <summary>
        /// Chooses the marker placed on a link between nodeSrc and nodeDst. P_MULTIPLICITY gives
        /// the black diamond with an "n" label; every other tag, P_SIMPLEOPTIONAL included, gives
        /// the plain diamond.
        /// </summary>
        public static Node CreatePatternLinkNode(ExpFlow caseFlow, Node nodeSrc, Node nodeDst, Constants.NodeTag tag)
        {
            Constants.NodeTag sym = tag;
            switch (sym)
            {
                case Constants.NodeTag.P_MULTIPLICITY:
                    return CreateMultiplicityPatternLinkNode(caseFlow, nodeSrc, nodeDst);
                case Constants.NodeTag.P_SIMPLEOPTIONAL:
                    return CreateSimpleOptionalPatternLinkNode(caseFlow, nodeSrc, nodeDst);
                // Unknown tags fall back to the simple-optional marker instead of failing.
                default:
                    return CreateSimpleOptionalPatternLinkNode(caseFlow, nodeSrc, nodeDst);

            }
        }


        /// <summary>
        /// Places a 16x16 diamond centred 80% of the way from nodeSrc's centre to nodeDst's centre,
        /// so it sits near the destination end of the link. For example, centres at (100,100) and
        /// (200,300) give a diamond centre of (180,260) and a node location of (172,252).
        /// </summary>
        private static Node CreateSimpleOptionalPatternLinkNode(ExpFlow caseFlow, Node nodeSrc, Node nodeDst)
        {
            //计算新节点的坐标
            float nXw = nodeSrc.Location.X + nodeSrc.Size.Width / 2 + (nodeDst.Location.X + nodeDst.Size.Width / 2 - (nodeSrc.Location.X + nodeSrc.Size.Width / 2)) * 8 / 10;
            float nXh = nodeSrc.Location.Y + nodeSrc.Size.Height / 2 + (nodeDst.Location.Y + nodeDst.Size.Height / 2 - (nodeSrc.Location.Y + nodeSrc.Size.Height / 2)) * 8 / 10;

            //创建新门
            Node ndcGateNode = new Node(nXw - 8, nXh - 8, 16, 16);
            ndcGateNode.Tooltip = Constants.P_SIMPLEOPTIONAL;
            ndcGateNode.Shape.Style = ShapeStyle.Diamond;
            ndcGateNode.Tag = Constants.NodeTag.P_SIMPLEOPTIONAL;
            ndcGateNode.Transparent = false;
            caseFlow.Nodes.Add(ndcGateNode);

            return ndcGateNode;

        }

        /// <summary>
        /// Uses the same position rule as the simple-optional diamond, but the diamond is filled
        /// black and carries an "n" label node of the same size directly below it.
        /// </summary>
        private static Node CreateMultiplicityPatternLinkNode(ExpFlow caseFlow, Node nodeSrc, Node nodeDst)
        {
            //计算新节点的坐标
            float nXw = nodeSrc.Location.X + nodeSrc.Size.Width / 2 + (nodeDst.Location.X + nodeDst.Size.Width / 2 - (nodeSrc.Location.X + nodeSrc.Size.Width / 2)) * 8 / 10;
            float nXh = nodeSrc.Location.Y + nodeSrc.Size.Height / 2 + (nodeDst.Location.Y + nodeDst.Size.Height / 2 - (nodeSrc.Location.Y + nodeSrc.Size.Height / 2)) * 8 / 10;

            //创建新门
            Node ndcGateNode = new Node(nXw - 8, nXh - 8, 16, 16);
            ndcGateNode.Tooltip = Constants.P_MULTIPLICITY;
            ndcGateNode.Shape.Style = ShapeStyle.Diamond;
            ndcGateNode.FillColor = Color.Black;
            ndcGateNode.Tag = Constants.NodeTag.P_MULTIPLICITY;

            // The label sits one diamond height below the diamond and is locked, unselectable,
            // transparent and non-logical. Its width grows to fit its text.
            Node ndChildNode = new Node(ndcGateNode.Location.X, ndcGateNode.Location.Y + ndcGateNode.Size.Height, ndcGateNode.Size.Width, ndcGateNode.Size.Height, "n");
            caseFlow.Nodes.Add(ndChildNode);

            ndChildNode.Shape.Style = ShapeStyle.Rectangle;
            ndChildNode.XMoveable = false;
            ndChildNode.YMoveable = false;
            ndChildNode.XSizeable = false;
            ndChildNode.YSizeable = false;
            ndChildNode.LabelEdit = false;
            ndChildNode.Parent = ndcGateNode;
            ndChildNode.DrawColor = Color.Transparent;
            ndChildNode.TextColor = Color.Black;
            ndChildNode.Transparent = true;
            ndChildNode.Logical = false;
            ndChildNode.Selectable = false;
            ndChildNode.AutoSize = AutoSize.Width;
            ndChildNode.AttachmentStyle = AttachmentStyle.Free;
            // LabelEdit ends up true, so the "n" text can be changed on the diagram.
            ndChildNode.LabelEdit = true;

            caseFlow.Nodes.Add(ndcGateNode);


            return ndcGateNode;
        }

        //极端行表转文本
        private static String GetSubAliasStr(String sWholeStr)
        {
            // Turns a limit string of the form "x==low" or "x==low&&y==up" into display text. The
            // result is the part after "==" in the first clause, and if "&&" is present, a "---"
            // line followed by the part after the last "==" in the whole string. For example,
            // "a==1&&b==2" gives "1\r\n---\r\n2".
            string sAliasList = "";
            int nPos;
            String sWholeAlias;
            String sLowAlias;
            int tLen;
            int tIndex;
            String sUpAlias = "";

            nPos = sWholeStr.IndexOf("&&");
            // The test is nPos > 0 rather than >= 0, so a string that starts with "&&" is treated
            // as having no upper part.
            if (nPos > 0)
            {
                sWholeAlias = sWholeStr.Substring(0, nPos);    //截出&&之前的上限（下限）
            }
            else
            {
                sWholeAlias = sWholeStr;   //只有一个极端行表

            }

            tIndex = sWholeAlias.IndexOf("==");
            tLen = sWholeAlias.Length;
            // If the clause has no "==", IndexOf returns -1, and this keeps everything except the
            // first character.
            sLowAlias = sWholeAlias.Substring(tIndex + 2, tLen - tIndex - 2);

            //处理sWholeAlias
            if (nPos > 0)
            {
                // LastIndexOf searches the whole string, so if the upper clause contains several
                // "==", only the text after the last one is kept.
                tIndex = sWholeStr.LastIndexOf("==");
                tLen = sWholeStr.Length;
                sUpAlias = sWholeStr.Substring(tIndex + 2, tLen - tIndex - 2);

                sAliasList = sLowAlias + "\r\n---\r\n" + sUpAlias;
            }
            else
            {
                sAliasList = sLowAlias;
            }

            return sAliasList;
        }


        /// <summary>
        /// Creates a landscape capsule gate of the shared gate size, with GateType "9", NodeType
        /// "1" and the given Level stored as strings, and sizing locked. It then overlays an
        /// ArrowDown child of the same size and position that cannot be selected.
        /// </summary>
        private static Node CreateLogicPriAndGateNode(ExpFlow caseFlow, Point pt, int nLevel)
        {
            Node ndLogic = new Node((float)(pt.X), (float)(pt.Y), Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndLogic.Shape.Style = ShapeStyle.Capsule;
            ndLogic.Shape.Orientation = ShapeOrientation.Landscape;

            ///默认值
            ///
            ndLogic.Tag = Constants.YtLogicGateType.YTDYNPRIANDGATE;
            ndLogic.Tooltip = "优先与门";
            ndLogic.Properties["GateType"].Value = "9";
            ndLogic.Properties["Level"].Value = Convert.ToString(nLevel);
            ndLogic.Properties["NodeType"].Value = "1";   //逻辑门        
            ndLogic.XSizeable = false;
            ndLogic.YSizeable = false;
            ndLogic.RemoveChildren = false;
            ndLogic.LabelEdit = false;

            caseFlow.Nodes.Add(ndLogic);

            Node ndChildNode = new Node((float)(pt.X), (float)(pt.Y), Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            caseFlow.Nodes.Add(ndChildNode);
            ndChildNode.Shape.Style = ShapeStyle.ArrowDown;
            ndChildNode.Selectable = false;
            ndChildNode.Parent = ndLogic;
            ndChildNode.AttachmentStyle = AttachmentStyle.Free;

            return ndLogic;
        }

        /// <summary>
        /// Creates the "SEQ" rectangle gate with GateType "10". It starts 5 left of pt and is 10
        /// wider than the gate constant, so it overhangs 5 on each side. It is moved down one sixth
        /// of the gate height, and its height is two thirds of the gate width rather than the
        /// height.
        /// </summary>
        private static Node CreateLogicDynSeqAndGateNode(ExpFlow caseFlow, Point pt, int nLevel)
        {
            Node ndLogic = new Node((float)(pt.X-5), (float)(pt.Y + Constants.YT_GATE_NODE_HEIGHT / 6),
                (float)(Constants.YT_GATE_NODE_WIDTH + 10), (float)(Constants.YT_GATE_NODE_WIDTH * 2 / 3), "SEQ");
            ndLogic.Shape.Style = ShapeStyle.Rectangle;

            ///默认值
            ///
            ndLogic.Tag = Constants.YtLogicGateType.YTDYNSEQANDGATE;
            ndLogic.Tooltip = "顺序相关门";
            ndLogic.Properties["GateType"].Value = "10";
            ndLogic.Properties["Level"].Value = Convert.ToString(nLevel);
            ndLogic.Properties["NodeType"].Value = "1";   //逻辑门        
            ndLogic.XSizeable = false;
            ndLogic.YSizeable = false;
            ndLogic.RemoveChildren = false;
            ndLogic.LabelEdit = false;

            caseFlow.Nodes.Add(ndLogic);
            return ndLogic;
        }

    }
}
