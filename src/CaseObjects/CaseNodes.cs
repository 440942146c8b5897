/*
 * Builds the nodes of a logic-gate tree diagram and adds them to a CaseFlow canvas. Public entry
 * points pick a builder by event type or gate type. Each builder creates a shaped node, writes
 * string codes into its Properties (Level, NodeType, EventType or GateType, plus probability or
 * distribution values), adds it to caseFlow.Nodes and returns it. Event builders then place one
 * gate below the event, make the event its parent and join the two with an arrowless link. Gate
 * builders attach unselectable child nodes that draw inner marks, condition boxes or labels. No
 * state lives in the class; only the transit and trigger code reads the shared
 * ProjectInfo.Instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Alrerel.Graph;
using System.Windows.Forms;
using pledit.Flow;
using pledit.CaseForm;
using YtEventType = pledit.Constants.YtEventType;
using YtLogicGateType = pledit.Constants.YtLogicGateType;
using YtDistributeFunc = pledit.Constants.YtDistributeFunc;

namespace pledit.CaseObjects
{
    /// <summary>
    /// Stateless set of static factories. Every node they create is added to the CaseFlow passed
    /// in. Callers receive only the head node (event or gate), while the child decoration nodes and
    /// links stay reachable through the canvas and the Parent relation.
    /// </summary>
    public class CaseNodes
    {
        /// <summary>
        /// Dispatches on emEventType and returns the new event node, already added to caseFlow. Top
        /// and basic events also get a gate built from emGateType, sConNodeName and dConNodeProb.
        /// Only bottom events use dProb. Unknown and son-tree events use just the name and note.
        /// </summary>
        public static Node CreateEventNode(CaseFlow caseFlow, int nLevel, Point pt,
            string sEventName, YtEventType emEventType, YtLogicGateType emGateType, double dProb, string sNote, string sConNodeName, double dConNodeProb)
        {
            Node ndEvent = null;

            // Arguments a case does not need are ignored. For example, passing a gate type with
            // BOTTOMEVENT adds no gate, and passing dProb with TOPEVENT stores no probability.
            switch (emEventType)
            {
                case YtEventType.TOPEVENT:
                    ndEvent = CreateTopEventNode(caseFlow, nLevel, pt, sEventName, emGateType, sNote, sConNodeName, dConNodeProb);
                    break;
                case YtEventType.BASICEVENT:
                    ndEvent = CreateBasicEventNode(caseFlow, nLevel, pt, sEventName, emGateType, sNote, sConNodeName, dConNodeProb);
                    break;
                case YtEventType.BOTTOMEVENT:
                    ndEvent = CreateBottomEventNode(caseFlow, nLevel, pt, sEventName, dProb, sNote);
                    break;
                case YtEventType.UNKNOWNEVENT:
                    ndEvent = CreateUnknownEventNode(caseFlow, nLevel, pt, sEventName, sNote);
                    break;
                case YtEventType.SONTREEEVENT:
                    ndEvent = CreateSonTreeEventNode(caseFlow, nLevel, pt, sEventName, sNote);
                    break;
                // Any other event type creates nothing and returns null, so callers must check the
                // result before using it.
                default:
                    break;
            }

            return ndEvent;
        }

        /// <summary>
        /// Same dispatch as CreateEventNode, but the name and note come from ebdEvent. Bottom and
        /// unknown events also take their distribution settings from it.
        /// </summary>
        public static Node CreateBaseEventNode(CaseFlow caseFlow, int nLevel, Point pt, YtEventType emEventType, YtLogicGateType emGateType, YtEventBaseData ebdEvent, string sConNodeName, double dConNodeProb)
        {
            Node ndEvent = null;

            switch (emEventType)
            {
                case YtEventType.TOPEVENT:
                    ndEvent = CreateTopEventNode(caseFlow, nLevel, pt, ebdEvent.sFullEventName, emGateType, ebdEvent.sNote, sConNodeName, dConNodeProb);
                    break;
                case YtEventType.BASICEVENT:
                    ndEvent = CreateBasicEventNode(caseFlow, nLevel, pt, ebdEvent.sFullEventName, emGateType, ebdEvent.sNote, sConNodeName, dConNodeProb);
                    break;
                case YtEventType.BOTTOMEVENT:
                    ndEvent = CreateBaseBottomEventNode(caseFlow, nLevel, pt, ebdEvent);
                    break;
                case YtEventType.UNKNOWNEVENT:
                    // Built as a bottom event, with its data, then given the unknown event's look.
                    ndEvent = CreateBaseBottomEventNode(caseFlow, nLevel, pt, ebdEvent);
                    ndEvent.Shape.Style = ShapeStyle.RectangleSolid;
                    ndEvent.Tag = YtEventType.UNKNOWNEVENT;
                    ndEvent.Properties["EventType"].Value = "3";
                    break;
                case YtEventType.SONTREEEVENT:
                    ndEvent = CreateSonTreeEventNode(caseFlow, nLevel, pt, ebdEvent.sFullEventName, ebdEvent.sNote);
                    break;
                default:
                    break;
            }

            return ndEvent;
        }

        /// <summary>
        /// Builds a bottom-event style node from ebdEvent, including the dormant values that
        /// CreateBaseBottomEventNode does not write. It takes no event type and no gate, and it
        /// adds the node to caseFlow before returning it.
        /// </summary>
        public static Node CreateWspEventNode(CaseFlow caseFlow, int nLevel, Point pt, YtEventBaseData ebdEvent)
        {
            Node ndBottom;

            ndBottom = new Node(pt.X, pt.Y, Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, ebdEvent.sFullEventName);
            int nDistrFunc = ebdEvent.nDistributeFun;
            ndBottom.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            ndBottom.Tag = YtEventType.BOTTOMEVENT;
            ndBottom.Tooltip = ebdEvent.sNote;
            ndBottom.Properties["Level"].Value = Convert.ToString(nLevel);
            ndBottom.Properties["NodeType"].Value = "0";
            ndBottom.Properties["EventType"].Value = "2";
            ndBottom.Properties["DistributeFun"].Value = Convert.ToString(nDistrFunc);
            ndBottom.Properties["DistributeFun"].Value = Convert.ToString(nDistrFunc);

            // Only the constant and normal distribution codes write numeric properties. For any
            // other nDistributeFun, only the DistributeFun code is stored and no values go with
            // it.
            if (nDistrFunc == (int)YtDistributeFunc.CONSTANTODE)
            {
                // Lamda takes precedence over Prob. For example, with dLamda 0.002 and dProb 0.1,
                // only Lamda is written. A dormant value is written only next to its active value,
                // so a DormLamda with no positive dLamda is dropped, and DormProb likewise needs a
                // positive dProb.
                if (ebdEvent.dLamda > 0)
                {
                    ndBottom.Properties["Lamda"].Value = Convert.ToString(ebdEvent.dLamda);
                    if (ebdEvent.dDormLamda > 0)
                    {
                        ndBottom.Properties["DormLamda"].Value = Convert.ToString(ebdEvent.dDormLamda);
                    }
                }
                else if (ebdEvent.dProb > 0)
                {
                    ndBottom.Properties["Prob"].Value = Convert.ToString(ebdEvent.dProb);
                    if (ebdEvent.dDormProb > 0)
                    {
                        ndBottom.Properties["DormProb"].Value = Convert.ToString(ebdEvent.dDormProb);
                    }
                }
            }
            else if (nDistrFunc == (int)YtDistributeFunc.NORMALDISTR)
            {
                // In this builder the normal-distribution tests use ">= 0", so a mean or variance
                // of exactly 0 is still written. CreateBaseBottomEventNode uses "> 0" and skips
                // zeros. The dormant mean and variance are written only when their active
                // counterpart passed its own test.
                if (ebdEvent.dLifeAverage >= 0)
                {
                    ndBottom.Properties["LifeAverage"].Value = Convert.ToString(ebdEvent.dLifeAverage);
                    if (ebdEvent.dDormLifeAverage >= 0)
                    {
                        ndBottom.Properties["DormLifeAverage"].Value = Convert.ToString(ebdEvent.dDormLifeAverage);
                    }
                }
                if (ebdEvent.dLifeFangCha >= 0)
                {
                    ndBottom.Properties["LifeFangCha"].Value = Convert.ToString(ebdEvent.dLifeFangCha);
                    if (ebdEvent.dDormLifeFangCha >= 0)
                    {
                        ndBottom.Properties["DormLifeFangCha"].Value = Convert.ToString(ebdEvent.dDormLifeFangCha);
                    }
                }
            }

            // Label editing is turned off, and the node is added to the canvas only after all
            // properties are set.
            ndBottom.LabelEdit = false;
            caseFlow.Nodes.Add(ndBottom);

            return ndBottom;
        }

        #region top event

        /// <summary>
        /// Creates a text-box event node of the standard event size and adds it. It then builds the
        /// chosen gate centred under it, parents the gate to the event and joins them with one
        /// link. The event node is returned. When no gate case matches, the link object is created
        /// but never added.
        /// </summary>
        private static Node CreateTopEventNode(CaseFlow caseFlow, int nLevel, Point pt, string sEventName, YtLogicGateType emGateType, string sNote, string sConNodeName, double dConNodeProb)
        {
            Node ndTopEvent = new Node(pt.X, pt.Y, Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, sEventName);
            Point ptLeft = pt;
            Node ndNoteGate;
            // This single link connects the event to its gate. It has no arrowhead and cannot be
            // selected.
            Link lkNodeGate = new Link();

            lkNodeGate.ArrowDst.Style = ArrowStyle.None;
            lkNodeGate.Selectable = false;

            // Property values are stored as strings. NodeType "0" marks event nodes here, and the
            // gate builders use "1". EventType "0" is the code for a top event.
            ndTopEvent.Shape.Style = ShapeStyle.TextBox; //rectangle with text, for topevent
            ndTopEvent.Tag = YtEventType.TOPEVENT;
            ndTopEvent.Tooltip = sNote;
            ndTopEvent.Properties["Level"].Value = Convert.ToString(nLevel);
            ndTopEvent.Properties["NodeType"].Value = "0";
            ndTopEvent.Properties["EventType"].Value = "0";
            ndTopEvent.LabelEdit = false;
            caseFlow.Nodes.Add(ndTopEvent);

            // Centers the gate horizontally under the event and places it one separator below the
            // event's bottom edge. For example, with an event width of 100, gate width of 40,
            // event height of 50 and separator of 20, a top event at (200,100) gets its gate at
            // (230,170). The divisions are integer divisions, so odd widths round down.
            ptLeft.X = pt.X + Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_GATE_NODE_WIDTH / 2;
            ptLeft.Y = pt.Y + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP;

            // Every gate case repeats the same four steps: build the gate at ptLeft, set its
            // Parent to the event, use free attachment, and add the link from event to gate. Only
            // the builder call and its extra arguments differ between cases.
            switch (emGateType)
            {
                case YtLogicGateType.YTANDGATE:
                    ndNoteGate = CreateLogicAndGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTORGATE:
                    ndNoteGate = CreateLogicOrGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTXORGATE:
                    ndNoteGate = CreateLogicXorGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTFORBIDGATE:
                    ndNoteGate = CreateLogicForbidGateNode(caseFlow, ptLeft, nLevel, sConNodeName, dConNodeProb);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTSEQANDGATE:
                    ndNoteGate = CreateLogicSeqAndGateNode(caseFlow, ptLeft, nLevel, sConNodeName, dConNodeProb);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDECGATE:
                    // The decision gate's count comes from dConNodeProb, truncated toward zero,
                    // and stays -1 unless the value is positive. For example, 2.7 gives 2 and 0
                    // gives -1. CreateLogicDecisionGateNode writes DecConst only for a count above
                    // zero.
                    int nDecCond = -1;
                    if (dConNodeProb > 0)
                    {
                        nDecCond = (int)dConNodeProb;
                    }
                    ndNoteGate = CreateLogicDecisionGateNode(caseFlow, ptLeft, nLevel, nDecCond);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNPRIANDGATE:
                    ndNoteGate = CreateLogicPriAndGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNSEQANDGATE:
                    ndNoteGate = CreateLogicDynSeqAndGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNCOLDREPOGATE:
                    // The last argument chooses the spare gate variant inside
                    // CreateLogicDynRepoGateNode: 0, 1 and 2 select its three text and GateType
                    // branches.
                    ndNoteGate = CreateLogicDynRepoGateNode(caseFlow, ptLeft, nLevel, 0);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNWARMREPOGATE:
                    ndNoteGate = CreateLogicDynRepoGateNode(caseFlow, ptLeft, nLevel, 1);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNHOTREPOGATE:
                    ndNoteGate = CreateLogicDynRepoGateNode(caseFlow, ptLeft, nLevel, 2);
                    ndNoteGate.Parent = ndTopEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndTopEvent, ndNoteGate);
                    break;
                // No gate is added for this type, and the event is returned without a gate. The
                // FDEP structure is built only through the public CreateLogicDynFuncRelGateNode
                // methods.
                case YtLogicGateType.YTDYNFUNCRELGATE:
                    break;
                default:
                    break;
            }

            return ndTopEvent;
        }

        #endregion

        #region basic event

        /// <summary>
        /// Follows the same layout and linking steps as CreateTopEventNode, with EventType "1". It
        /// accepts a NOT gate, which the top-event switch has no case for.
        /// </summary>
        private static Node CreateBasicEventNode(CaseFlow caseFlow, int nLevel, Point pt, string sEventName, YtLogicGateType emGateType, string sNote, string sConNodeName, double dConNodeProb)
        {
            Node ndBasicEvent = new Node(pt.X, pt.Y, Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, sEventName);
            Point ptLeft = pt;
            Node ndNoteGate;
            Link lkNodeGate = new Link();

            lkNodeGate.ArrowDst.Style = ArrowStyle.None;
            ndBasicEvent.Shape.Style = ShapeStyle.TextBox;
            lkNodeGate.Selectable = false;
            ndBasicEvent.Tag = YtEventType.TOPEVENT;
            ndBasicEvent.Tooltip = sNote;
            ndBasicEvent.Properties["Level"].Value = Convert.ToString(nLevel);
            ndBasicEvent.Properties["NodeType"].Value = "0";
            ndBasicEvent.Properties["EventType"].Value = "1";
            ndBasicEvent.LabelEdit = false;
            caseFlow.Nodes.Add(ndBasicEvent);

            ptLeft.X = pt.X + Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_GATE_NODE_WIDTH / 2;
            ptLeft.Y = pt.Y + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP;

            switch (emGateType)
            {
                case YtLogicGateType.YTANDGATE:
                    ndNoteGate = CreateLogicAndGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTORGATE:
                    ndNoteGate = CreateLogicOrGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTNOTGATE:
                    // NOT gates are created only from this switch. In the top-event switch that
                    // gate type falls to the default case and no gate is added.
                    ndNoteGate = CreateLogicNotGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTXORGATE:
                    ndNoteGate = CreateLogicXorGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTFORBIDGATE:
                    ndNoteGate = CreateLogicForbidGateNode(caseFlow, ptLeft, nLevel, sConNodeName, dConNodeProb);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTSEQANDGATE:
                    ndNoteGate = CreateLogicSeqAndGateNode(caseFlow, ptLeft, nLevel, sConNodeName, dConNodeProb);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDECGATE:
                    // Unlike the top-event builder, the value is cast directly with no -1
                    // fallback. Zero or a negative value still ends with no DecConst stored,
                    // because the gate builder writes it only when it is above zero.
                    int nDecCond = (int)dConNodeProb;
                    ndNoteGate = CreateLogicDecisionGateNode(caseFlow, ptLeft, nLevel, nDecCond);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNPRIANDGATE:
                    ndNoteGate = CreateLogicPriAndGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNSEQANDGATE:
                    ndNoteGate = CreateLogicDynSeqAndGateNode(caseFlow, ptLeft, nLevel);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNCOLDREPOGATE:
                    ndNoteGate = CreateLogicDynRepoGateNode(caseFlow, ptLeft, nLevel, 0);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;

                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNWARMREPOGATE:
                    ndNoteGate = CreateLogicDynRepoGateNode(caseFlow, ptLeft, nLevel, 1);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNHOTREPOGATE:
                    ndNoteGate = CreateLogicDynRepoGateNode(caseFlow, ptLeft, nLevel, 2);
                    ndNoteGate.Parent = ndBasicEvent;
                    ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                    caseFlow.AddLink(lkNodeGate, ndBasicEvent, ndNoteGate);
                    break;
                case YtLogicGateType.YTDYNFUNCRELGATE:

                    break;
                default:
                    break;
            }

            return ndBasicEvent;
        }

        #endregion

        #region bottom event

        /// <summary>
        /// Creates a square node of YT_BOTTOM_EVENT_NODE_SIZE in ellipse style with EventType "2".
        /// It attaches no gate, because bottom events are the leaves of the tree.
        /// </summary>
        private static Node CreateBottomEventNode(CaseFlow caseFlow, int nLevel, Point pt, string sEventName, double dProb, string sNote)
        {
            Node ndBottom;

            ndBottom = new Node(pt.X, pt.Y, Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, sEventName);
            ndBottom.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            ndBottom.Tag = YtEventType.BOTTOMEVENT;
            ndBottom.Tooltip = sNote;
            ndBottom.Properties["Level"].Value = Convert.ToString(nLevel);
            ndBottom.Properties["NodeType"].Value = "0";
            ndBottom.Properties["EventType"].Value = "2";

            // A probability of 0 or below leaves the Prob property unset rather than storing "0".
            if (dProb > 0)
                ndBottom.Properties["Prob"].Value = Convert.ToString(dProb);

            ndBottom.LabelEdit = false;
            caseFlow.Nodes.Add(ndBottom);

            return ndBottom;
        }

        /// <summary>
        /// Variant of CreateBottomEventNode that reads its name, note, distribution code and values
        /// from ebdEvent. CreateBaseEventNode also uses it to build unknown events before restyling
        /// them.
        /// </summary>
        private static Node CreateBaseBottomEventNode(CaseFlow caseFlow, int nLevel, Point pt, YtEventBaseData ebdEvent)
        {
            Node ndBottom;

            string sEventName = ebdEvent.sFullEventName;
            string sNote = ebdEvent.sNote;

            ndBottom = new Node(pt.X, pt.Y, Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, sEventName);
            int nDistrFunc = ebdEvent.nDistributeFun;
            ndBottom.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            ndBottom.Tag = YtEventType.BOTTOMEVENT;
            ndBottom.Tooltip = sNote;
            ndBottom.Properties["Level"].Value = Convert.ToString(nLevel);
            ndBottom.Properties["NodeType"].Value = "0";
            ndBottom.Properties["EventType"].Value = "2";
            ndBottom.Properties["DistributeFun"].Value = Convert.ToString(nDistrFunc);

            // This repeats the Lamda-over-Prob precedence used by CreateWspEventNode but stores no
            // dormant values. For example, if dLamda is 0 and dProb is 0.05, only Prob = "0.05" is
            // written.
            if (nDistrFunc == (int)YtDistributeFunc.CONSTANTODE)
            {
                if (ebdEvent.dLamda > 0)
                    ndBottom.Properties["Lamda"].Value = Convert.ToString(ebdEvent.dLamda);
                else if (ebdEvent.dProb > 0)
                    ndBottom.Properties["Prob"].Value = Convert.ToString(ebdEvent.dProb);
            }
            else if (nDistrFunc == (int)YtDistributeFunc.NORMALDISTR)
            {
                // Here a mean or variance of exactly 0 is skipped because the test is "> 0".
                // CreateWspEventNode writes zeros because it uses ">= 0".
                if (ebdEvent.dLifeAverage > 0)
                    ndBottom.Properties["LifeAverage"].Value = Convert.ToString(ebdEvent.dLifeAverage);
                if (ebdEvent.dLifeFangCha > 0)
                    ndBottom.Properties["LifeFangCha"].Value = Convert.ToString(ebdEvent.dLifeFangCha);
            }

            ndBottom.LabelEdit = false;
            caseFlow.Nodes.Add(ndBottom);

            return ndBottom;
        }

        #endregion

        #region unknow event
        /// <summary>
        /// Creates an unknown event as a solid rectangle of bottom-event size with EventType "3".
        /// It stores no probability or distribution data.
        /// </summary>
        private static Node CreateUnknownEventNode(CaseFlow caseFlow, int nLevel, Point pt, string sEventName, string sNote)
        {
            Node ndUnknown;

            ndUnknown = new Node(pt.X, pt.Y, Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, sEventName);
            ndUnknown.Shape.Style = ShapeStyle.RectangleSolid;
            ndUnknown.Tag = YtEventType.UNKNOWNEVENT;
            ndUnknown.Tooltip = sNote;
            ndUnknown.Properties["Level"].Value = Convert.ToString(nLevel);
            ndUnknown.Properties["NodeType"].Value = "0";
            ndUnknown.Properties["EventType"].Value = "3";
            ndUnknown.LabelEdit = false;
            caseFlow.Nodes.Add(ndUnknown);

            return ndUnknown;
        }

        /// <summary>
        /// Builds the same node as CreateUnknownEventNode. The dProb argument is not read in the
        /// body.
        /// </summary>
        private static Node CreateBaseUnknownEventNode(CaseFlow caseFlow, int nLevel, Point pt, string sEventName, double dProb, string sNote)
        {
            Node ndUnknown;

            ndUnknown = new Node(pt.X, pt.Y, Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, sEventName);
            ndUnknown.Shape.Style = ShapeStyle.RectangleSolid;
            ndUnknown.Tag = YtEventType.UNKNOWNEVENT;
            ndUnknown.Tooltip = sNote;
            ndUnknown.Properties["Level"].Value = Convert.ToString(nLevel);
            ndUnknown.Properties["NodeType"].Value = "0";
            ndUnknown.Properties["EventType"].Value = "3";
            ndUnknown.LabelEdit = false;
            caseFlow.Nodes.Add(ndUnknown);

            return ndUnknown;
        }

        #endregion

        #region son tree event

        /// <summary>
        /// Creates a son-tree event node of YT_SONTREE_EVENT_NODE_SIZE with EventType "4". It has
        /// no gate and no probability values.
        /// </summary>
        private static Node CreateSonTreeEventNode(CaseFlow caseFlow, int nLevel, Point pt, string sEventName, string sNote)
        {
            Node ndSonTreeEvent = new Node(pt.X, pt.Y, Constants.YT_SONTREE_EVENT_NODE_SIZE, Constants.YT_SONTREE_EVENT_NODE_SIZE, sEventName);

            ndSonTreeEvent.Shape.Style = ShapeStyle.EllipseTLPressed;
            ndSonTreeEvent.Tag = YtEventType.SONTREEEVENT;
            ndSonTreeEvent.Tooltip = sNote;
            ndSonTreeEvent.Properties["Level"].Value = Convert.ToString(nLevel);
            ndSonTreeEvent.Properties["NodeType"].Value = "0";
            ndSonTreeEvent.Properties["EventType"].Value = "4";
            ndSonTreeEvent.LabelEdit = false;
            caseFlow.Nodes.Add(ndSonTreeEvent);

            return ndSonTreeEvent;
        }
        #endregion

        #region node and gate
        /// <summary>
        /// Builds an AND gate of fixed gate size that cannot be resized and has no label. It adds a
        /// small black dot centered inside the gate as an unselectable child, then returns the
        /// gate.
        /// </summary>
        private static Node CreateLogicAndGateNode(CaseFlow caseFlow, Point pt, int nLevel)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.And; //and gate gdl
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTANDGATE; //and gate
            ndGate.Tooltip = "逻辑与门"; //and gate
            ndGate.Properties["GateType"].Value = "0";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            // The 6x6 dot is centered by subtracting half its size from the gate center. For
            // example, with a gate of 40x50 at (230,170), the dot sits at (247,192).
            Node ndInnerDot = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3, pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3, 6, 6, "");
            caseFlow.Nodes.Add(ndInnerDot);
            ndInnerDot.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            ndInnerDot.FillColor = System.Drawing.Color.Black;
            ndInnerDot.Selectable = false;
            ndInnerDot.Parent = ndGate;
            ndInnerDot.AttachmentStyle = AttachmentStyle.Free;

            return ndGate;
        }

        /// <summary>
        /// Builds an OR gate and draws a small plus sign inside it from two thin black text-box
        /// nodes. Both are unselectable children of the gate.
        /// </summary>
        private static Node CreateLogicOrGateNode(CaseFlow caseFlow, Point pt, int nLevel)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.ORShapeGradientLR;
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTORGATE;
            ndGate.Tooltip = "逻辑或门";
            ndGate.Properties["GateType"].Value = "1";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            // The horizontal bar is 6 wide and 0.5 high, running from 3 left to 3 right of the
            // gate's center X at one third of the gate height. The vertical bar below is 0.5 wide
            // and 6 high, centered on the same X and running from 3 above to 3 below that height.
            // Together they make a 6x6 cross.
            Node ndInnerDotHor = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 3, 6, 0.5f, "");
            caseFlow.Nodes.Add(ndInnerDotHor);
            ndInnerDotHor.Shape.Style = ShapeStyle.TextBox;
            ndInnerDotHor.FillColor = System.Drawing.Color.Black;
            ndInnerDotHor.Selectable = false;
            ndInnerDotHor.Parent = ndGate;
            ndInnerDotHor.AttachmentStyle = AttachmentStyle.Free;

            Node ndInnerDotVer = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 3 - 3, 0.5f, 6, "");
            caseFlow.Nodes.Add(ndInnerDotVer);
            ndInnerDotVer.Shape.Style = ShapeStyle.TextBox;
            ndInnerDotVer.FillColor = System.Drawing.Color.Black;
            ndInnerDotVer.Selectable = false;
            ndInnerDotVer.Parent = ndGate;
            ndInnerDotVer.AttachmentStyle = AttachmentStyle.Free;

            return ndGate;
        }

        /// <summary>
        /// Public wrapper that reads a node's current location, truncates it to whole pixels and
        /// attaches the wave-line decoration at that point. The initial (300,200) is always
        /// overwritten before use.
        /// </summary>
        public static void ConstructWaveLineToNode(CaseFlow caseFlow, Node ndNode)
        {
            Point pt = new Point(300, 200);

            pt.X = (int)ndNode.Location.X;
            pt.Y = (int)ndNode.Location.Y;

            AttchWaveLineToNode(caseFlow, ndNode, pt);
        }

        /// <summary>
        /// Adds an unselectable 30x6 child node whose shape is a smooth curve. The child is placed
        /// relative to pt using gate-size constants, whatever the actual size of ndNode.
        /// </summary>
        private static void AttchWaveLineToNode(CaseFlow caseFlow, Node ndNode, Point pt)
        {
            System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();

            Point pt1 = new Point(5, 3);
            Point pt2 = new Point(10, 0);
            Point pt3 = new Point(15, 6);
            Point pt4 = new Point(20, 3);

            Point[] curvePoints =
			{
				pt1,
				pt2,
				pt3, 
				pt4
			};

            // The curve runs through four local points (x from 5 to 20, y from 0 to 6). Offset 0
            // with 3 segments covers all four points, and 0.8 sets the tension of the curve.
            gPath.AddCurve(curvePoints, 0, 3, 0.8f);
            gPath.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;

            // The decoration is placed 18 left of the gate's center X and 3 above its center Y.
            // For example, with a 40x50 gate at (230,170), the 30x6 node sits at (232,192),
            // spanning the center.
            Node ndRepeat = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 18, pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3,
                30f, 6f);
            caseFlow.Nodes.Add(ndRepeat);
            ndRepeat.Shape.Style = ShapeStyle.GraphicsPath;
            ndRepeat.Shape.GraphicsPath = gPath;
            ndRepeat.Parent = ndNode;
            ndRepeat.Selectable = false;
            ndRepeat.AttachmentStyle = AttachmentStyle.Free;
        }

        /// <summary>
        /// Builds a NOT gate as an ellipse of gate size. The wave line is drawn at the gate's own
        /// position pt, so it is centered on the gate.
        /// </summary>
        private static Node CreateLogicNotGateNode(CaseFlow caseFlow, Point pt, int nLevel)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            ndGate.Tag = YtLogicGateType.YTNOTGATE;
            ndGate.Tooltip = "逻辑非门";
            ndGate.Properties["GateType"].Value = "2";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            AttchWaveLineToNode(caseFlow, ndGate, pt);

            return ndGate;
        }

        /// <summary>
        /// Builds the same plus-sign gate as CreateLogicOrGateNode with GateType "3". It adds a
        /// fixed text label to the right of the gate and joins the two with an invisible link.
        /// </summary>
        private static Node CreateLogicXorGateNode(CaseFlow caseFlow, Point pt, int nLevel)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.ORShapeGradientLR;
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTORGATE;
            ndGate.Tooltip = "逻辑异或门";
            ndGate.Properties["GateType"].Value = "3";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            Node ndInnerDotHor = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 3, 6, 0.5f, "");
            caseFlow.Nodes.Add(ndInnerDotHor);
            ndInnerDotHor.Shape.Style = ShapeStyle.TextBox;
            ndInnerDotHor.FillColor = System.Drawing.Color.Black;
            ndInnerDotHor.Selectable = false;
            ndInnerDotHor.Parent = ndGate;
            ndInnerDotHor.AttachmentStyle = AttachmentStyle.Free;

            Node ndInnerDotVer = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 3 - 3, 0.5f, 6, "");
            caseFlow.Nodes.Add(ndInnerDotVer);
            ndInnerDotVer.Shape.Style = ShapeStyle.TextBox;
            ndInnerDotVer.FillColor = System.Drawing.Color.Black;
            ndInnerDotVer.Selectable = false;
            ndInnerDotVer.Parent = ndGate;
            ndInnerDotVer.AttachmentStyle = AttachmentStyle.Free;

            // The label starts 5 past the gate's right edge, at a quarter of the gate height. It
            // is twice the gate width minus 10 wide and half the gate height tall. For example,
            // with a 40x50 gate at (230,170), it covers 70x25 at (275,182).
            Node ndDistin = new Node(pt.X + ndGate.Size.Width + 5
                , pt.Y + Constants.YT_GATE_NODE_HEIGHT / 4
                , Constants.YT_GATE_NODE_WIDTH * 2 - 10
                , Constants.YT_GATE_NODE_HEIGHT / 2, "不同时发生");
            caseFlow.Nodes.Add(ndDistin);
            ndDistin.Shape.Style = ShapeStyle.Constraint;
            // The label cannot be moved, resized or edited, and it has Logical set to false. It
            // stays attached to the gate as its child.
            ndDistin.XMoveable = false;
            ndDistin.YMoveable = false;
            ndDistin.XSizeable = false;
            ndDistin.YSizeable = false;
            ndDistin.LabelEdit = false;
            ndDistin.Parent = ndGate;
            ndDistin.TextColor = Color.Black;
            ndDistin.Logical = false;
            ndDistin.Selectable = false;
            ndDistin.AttachmentStyle = AttachmentStyle.Free;
            ndDistin.LabelEdit = false;

            // This link has neither line nor arrowhead, so it is not drawn. It still records in
            // caseFlow that the label belongs to this gate.
            Link lkTemp = new Link();
            lkTemp.ArrowDst.Style = ArrowStyle.None;
            lkTemp.Line.Style = LineStyle.None;
            lkTemp.Selectable = false;
            caseFlow.AddLink(lkTemp, ndGate, ndDistin);

            return ndGate;
        }

        /// <summary>
        /// Builds a gate in IF shape and a condition node to its right. The condition node takes
        /// sConNodeName as text and dConProb as its probability. It is joined to the gate with the
        /// same invisible link used elsewhere.
        /// </summary>
        private static Node CreateLogicForbidGateNode(CaseFlow caseFlow, Point pt, int nLevel, string sConNodeName, double dConProb)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.IF;
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTFORBIDGATE;
            ndGate.Tooltip = "逻辑禁门";
            ndGate.Properties["GateType"].Value = "4";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            // The condition box starts half a sibling gap right of the gate and is centered on a
            // quarter of the gate height. It takes an event's width and half the gate's height.
            Node ndCondition = new Node(pt.X + ndGate.Size.Width + Constants.YT_BROTHER_EVENT_GAP / 2,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 4,
                Constants.YT_EVENT_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT / 2, sConNodeName);
            // Prob is written even when dConProb is 0 or negative, unlike the bottom-event
            // builders. The condition node is treated as a bottom event (EventType "2") one level
            // below the gate.
            ndCondition.Properties["Prob"].Value = Convert.ToString(dConProb);
            ndCondition.Properties["Level"].Value = Convert.ToString(nLevel + 1);
            ndCondition.Properties["NodeType"].Value = "0";
            ndCondition.Properties["EventType"].Value = "2";
            caseFlow.Nodes.Add(ndCondition);
            ndCondition.Shape.Style = ShapeStyle.Constraint;
            ndCondition.XMoveable = false;
            ndCondition.YMoveable = false;
            ndCondition.XSizeable = false;
            ndCondition.YSizeable = false;
            ndCondition.LabelEdit = false;
            ndCondition.Parent = ndGate;
            ndCondition.TextColor = Color.Black;
            ndCondition.Logical = false;
            ndCondition.Selectable = false;
            ndCondition.AttachmentStyle = AttachmentStyle.Free;
            ndCondition.LabelEdit = false;

            Link lkTemp = new Link();
            lkTemp.ArrowDst.Style = ArrowStyle.None;
            lkTemp.Line.Style = LineStyle.None;
            lkTemp.Selectable = false;
            caseFlow.AddLink(lkTemp, ndGate, ndCondition);

            return ndGate;
        }

        /// <summary>
        /// Combines the AND gate drawing, including its centered dot, with a condition box like the
        /// one on the forbid gate. The box is placed and sized differently, and the gate stores
        /// GateType "5".
        /// </summary>
        private static Node CreateLogicSeqAndGateNode(CaseFlow caseFlow, Point pt, int nLevel, string sConNodeName, double dConProb)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.And; //and gate gdl
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTANDGATE; //and gate
            ndGate.Tooltip = "逻辑顺序与门"; //and gate
            ndGate.Properties["GateType"].Value = "5";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            Node ndInnerDot = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 3,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 3, 6, 6, "");
            caseFlow.Nodes.Add(ndInnerDot);
            ndInnerDot.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            ndInnerDot.FillColor = System.Drawing.Color.Black;
            ndInnerDot.Selectable = false;
            ndInnerDot.Parent = ndGate;
            ndInnerDot.AttachmentStyle = AttachmentStyle.Free;

            #region floating text condition
            // The condition box starts half a gate width past the gate's right edge and is twice
            // the gate width wide. For example, with a 40x50 gate at (230,170), it covers 80x25 at
            // (290,182).
            Node ndCondition = new Node(pt.X + ndGate.Size.Width + Constants.YT_GATE_NODE_WIDTH / 2,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 4,
                Constants.YT_GATE_NODE_WIDTH * 2, Constants.YT_GATE_NODE_HEIGHT / 2, sConNodeName);
            ndCondition.Properties["Prob"].Value = Convert.ToString(dConProb);
            ndCondition.Properties["Level"].Value = Convert.ToString(nLevel + 1);
            ndCondition.Properties["NodeType"].Value = "0";
            ndCondition.Properties["EventType"].Value = "2";
            caseFlow.Nodes.Add(ndCondition);
            ndCondition.Shape.Style = ShapeStyle.Constraint;
            ndCondition.XMoveable = false;
            ndCondition.YMoveable = false;
            ndCondition.XSizeable = false;
            ndCondition.YSizeable = false;
            ndCondition.LabelEdit = false;
            ndCondition.Parent = ndGate;
            ndCondition.TextColor = Color.Black;
            ndCondition.Logical = false;
            ndCondition.Selectable = false;
            ndCondition.AttachmentStyle = AttachmentStyle.Free;
            ndCondition.LabelEdit = false;
            #endregion floating text condition

            Link lkTemp = new Link();
            lkTemp.ArrowDst.Style = ArrowStyle.None;
            lkTemp.Line.Style = LineStyle.None;
            lkTemp.Selectable = false;
            caseFlow.AddLink(lkTemp, ndGate, ndCondition);

            return ndGate;
        }

        /// <summary>
        /// Builds an AND-shaped gate with GateType "6" and writes the vote count to DecConst only
        /// when it is positive. It then places an "r/N" text label over the middle of the gate.
        /// </summary>
        private static Node CreateLogicDecisionGateNode(CaseFlow caseFlow, Point pt, int nLevel, int nDecConst)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.And; //and gate gdl
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTANDGATE; //and gate
            ndGate.Tooltip = "表决门";
            ndGate.Properties["GateType"].Value = "6";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            if (nDecConst > 0)
            {
                ndGate.Properties["DecConst"].Value = Convert.ToString(nDecConst);
            }
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            // The label covers the middle half of the gate's width and the middle third of its
            // height. For example, with a 40x50 gate at (230,170), it is at (240,186) and 20x16 in
            // size, though MinimizeSize autosizing may shrink it.
            Node ndInnerDot = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 4,
                pt.Y + Constants.YT_GATE_NODE_HEIGHT / 3, Constants.YT_GATE_NODE_WIDTH / 2, Constants.YT_GATE_NODE_HEIGHT / 3, "r/N");
            caseFlow.Nodes.Add(ndInnerDot);
            ndInnerDot.Shape.Style = ShapeStyle.TextBox;
            ndInnerDot.XMoveable = false;
            ndInnerDot.YMoveable = false;
            ndInnerDot.XSizeable = false;
            ndInnerDot.YSizeable = false;
            ndInnerDot.LabelEdit = false;
            ndInnerDot.Parent = ndGate;
            ndInnerDot.DrawColor = Color.Transparent;
            ndInnerDot.TextColor = Color.Black;
            ndInnerDot.Transparent = true;
            ndInnerDot.Logical = false;
            ndInnerDot.Selectable = false;
            ndInnerDot.AutoSize = AutoSize.MinimizeSize;
            ndInnerDot.AttachmentStyle = AttachmentStyle.Free;
            // LabelEdit is first set to false and then set to true, so the final state lets the
            // user edit the "r/N" text while the label still cannot be moved or resized.
            ndInnerDot.LabelEdit = true;
            ndInnerDot.Parent = ndGate;

            return ndGate;
        }

        /// <summary>
        /// Turns the text "r/N" into a graphics path at em size 12 and shows it in an unselectable
        /// 20x15 child node near the gate center. No method in this class calls it.
        /// </summary>
        private static void AttchDecSignToNode(CaseFlow caseFlow, Node ndNode, Point pt)
        {
            System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();

            string s = "r/N";
            // The FontFamily constructor throws ArgumentException if the named font is not
            // installed on the machine.
            FontFamily fontFamily = new FontFamily("Calibri Light");
            int nFontStyle = (int)FontStyle.Regular;
            int nEmSize = (int)12;
            Point ptOrigin = new Point(0, 0);
            StringFormat strFormat = StringFormat.GenericDefault;
            gPath.AddString(s, fontFamily, nFontStyle, nEmSize, ptOrigin, strFormat);

            Node ndRepeat = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2 - 12, pt.Y + Constants.YT_GATE_NODE_HEIGHT / 2 - 8,
                20f, 15f);
            caseFlow.Nodes.Add(ndRepeat);
            ndRepeat.Shape.Style = ShapeStyle.GraphicsPath;
            ndRepeat.Shape.GraphicsPath = gPath;
            ndRepeat.Parent = ndNode;
            ndRepeat.Selectable = false;
        }

        /// <summary>
        /// Looks up a transit sign name for a node in the current workspace and returns "" if no
        /// workspace matches.
        /// </summary>
        private static string GetCurrTransitSignName(string sNodeName)
        {
            string signName = "";
            string curAtt = ProjectInfo.Instance.m_sCurrActivedTreeName;

            foreach (WorkspaceForm wf in ProjectInfo.Instance.workspaceList)
            {
                // The first workspace that is either activated or titled with ProjectInfo's
                // current tree name is used, and the loop stops there. If an earlier workspace
                // matches by title, a later activated one is never checked.
                if (wf.IsActivated || curAtt == wf.Text)
                {
                    signName = wf.GetTransitSignNameByNodeName(sNodeName);
                    break;
                }
            }

            return signName;
        }
        
        /// <summary>
        /// Builds a square transit gate whose label is the sign name found for sDstNodeName. Both
        /// sides use YT_EVENT_NODE_HEIGHT. GateType "7" and TransitSign "1" are stored on it.
        /// </summary>
        private static Node CreateLogicTransitGateNode(CaseFlow caseFlow, Point pt, int nLevel, string sDstNodeName)
        {
            string signName = GetCurrTransitSignName(sDstNodeName);
            Node ndGate = new Node(pt.X, pt.Y, Constants.YT_EVENT_NODE_HEIGHT, Constants.YT_EVENT_NODE_HEIGHT, signName);
            ndGate.Shape.Style = ShapeStyle.Transit;
            ndGate.Tag = YtLogicGateType.YTTRANSITGATE;
            ndGate.Tooltip = "转移门";
            ndGate.Properties["GateType"].Value = "7";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.Properties["TransitSign"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            return ndGate;
        }

        /// <summary>
        /// Reduces a condition string to the values after "==" for display. If the string has an
        /// "&amp;&amp;", it keeps the value after the first "==" before it and the value after the
        /// last "==" in the whole string, with a line holding "---" between them.
        /// </summary>
        private static string GetSubAliasStr(string sWholeStr)
        {
            string sResult = "";
            int iDoubleEqual = -1;
            string sPreParaStr = "";
            int iLen = 0;

            int iLastDoubleEqual = -1;
            string sPreParaProb = "";
            string sPostParaProb = "";

            // An "&&" at index 0 counts as absent because the test is "> 0", so the whole string
            // is treated as one part.
            iDoubleEqual = sWholeStr.IndexOf("&&");
            if (iDoubleEqual > 0)
            {
                sPreParaStr = sWholeStr.Substring(0, iDoubleEqual);
            }
            else
            {
                sPreParaStr = sWholeStr;
            }

            // For example, with "a==0.3&&b==0.5", the part before "&&" is "a==0.3". Its "==" is at
            // index 1, so the substring from index 3 with length 3 gives "0.3". The last "==" in
            // the whole string is at index 9, which gives "0.5", and the result is "0.3", "---"
            // and "0.5" on three lines.
            iLastDoubleEqual = sPreParaStr.IndexOf("==");
            iLen = sPreParaStr.Length;
            sPreParaProb = sPreParaStr.Substring(iLastDoubleEqual + 2, iLen - iLastDoubleEqual - 2);

            if (iDoubleEqual > 0)
            {
                iLastDoubleEqual = sWholeStr.LastIndexOf("==");
                iLen = sWholeStr.Length;
                sPostParaProb = sWholeStr.Substring(iLastDoubleEqual + 2, iLen - iLastDoubleEqual - 2);
                sResult = sPreParaProb + "\r\n---\r\n" + sPostParaProb;
            }
            else
            {
                sResult = sPreParaProb;
            }
                    
            return sResult;
        }

        /// <summary>
        /// Builds a north-facing transit gate with GateType "8" and AlikeTransitSign "1". It adds a
        /// bold, unselectable text box below the gate showing the values taken from sAliasWholeStr.
        /// </summary>
        private static Node CreateLogicAlikeTransitGateNode(CaseFlow caseFlow, Node ndEvent, Point pt, int nLevel, string sDstNodeName
            ,string sAliasWholeStr)
        {
            string signName = GetCurrTransitSignName(sDstNodeName);
			Node ndGate = new Node(pt.X, pt.Y, Constants.YT_EVENT_NODE_HEIGHT, Constants.YT_EVENT_NODE_HEIGHT, signName);
            ndGate.Shape.Style = ShapeStyle.Transit;
            ndGate.Tag = YtLogicGateType.YTTRANSITGATE;
            ndGate.Tooltip = "相似转移门";
            ndGate.Properties["GateType"].Value = "8";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.Shape.Orientation = ShapeOrientation.North;
            // Tag is assigned twice in this method, and this later value is the one the gate
            // keeps.
            ndGate.Tag = YtLogicGateType.YTALIKETRANSITGATE;
            ndGate.Properties["AlikeTransitSign"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            string sAlias = GetSubAliasStr(sAliasWholeStr);

            // The text box is aligned with the event's left edge rather than the gate's, so it
            // spans the full event width. It sits half a separator below the gate's bottom and is
            // twice the gate height tall before MinimizeSize autosizing.
            Node ndFloatingTextCond = new Node(ndEvent.Location.X, ndGate.Location.Y
                + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP / 2,
                Constants.YT_EVENT_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT *2, "");

            ndFloatingTextCond.Text = sAlias;
            // A bold copy of the node's current font replaces it, so the size and family stay the
            // same.
            System.Drawing.Font bFont = new System.Drawing.Font(ndFloatingTextCond.Font, System.Drawing.FontStyle.Bold);
            ndFloatingTextCond.Font = bFont;

            caseFlow.Nodes.Add(ndFloatingTextCond);
            ndFloatingTextCond.Shape.Style = ShapeStyle.TextBox;
            ndFloatingTextCond.XMoveable = false;
            ndFloatingTextCond.YMoveable = false;
            ndFloatingTextCond.XSizeable = false;
            ndFloatingTextCond.YSizeable = false;
            ndFloatingTextCond.LabelEdit = false;
            ndFloatingTextCond.Parent = ndGate;
            ndFloatingTextCond.DrawColor = Color.Transparent;
            ndFloatingTextCond.TextColor = Color.Black;
            ndFloatingTextCond.Transparent = true;
            ndFloatingTextCond.Logical = false;
            ndFloatingTextCond.Selectable = false;
            ndFloatingTextCond.AutoSize = AutoSize.MinimizeSize;
            ndFloatingTextCond.AttachmentStyle = AttachmentStyle.Free;

            return ndGate;
        }

        /// <summary>
        /// Public builder for an event with EventType "8" that always ends in a transit gate. The
        /// similar-transit variant is used only for YTALIKETRANSITGATE; every other gate type gets
        /// the plain transit gate.
        /// </summary>
        public static Node CreateTransitEventNode(CaseFlow caseFlow, int nLevel, Point pt,
            string sEventName, YtLogicGateType emGateType, string sNote, string sDstNodeName, string sAliasWholeStr)
        {
            Node ndEvent = new Node(pt.X, pt.Y, Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, sEventName);
            Point ptLeft = pt;
            Node ndNoteGate;
            Link lkNodeGate = new Link();

            lkNodeGate.ArrowDst.Style = ArrowStyle.None;
            ndEvent.Shape.Style = ShapeStyle.TextBox; //rectangle with text, for topevent
            lkNodeGate.Selectable = false;
            ndEvent.Tag = YtEventType.BASICEVENT;
            ndEvent.Tooltip = "";
            ndEvent.Properties["Level"].Value = Convert.ToString(nLevel);
            ndEvent.Properties["NodeType"].Value = "0";
            ndEvent.Properties["EventType"].Value = "8";
            ndEvent.LabelEdit = false;
            caseFlow.Nodes.Add(ndEvent);

            // The transit gate is square with sides of event height, so half of the event height,
            // not the gate width, is subtracted to center it. For example, with an event of 100x50
            // at (200,100) and a separator of 20, the gate is at (225,170).
            ptLeft.X = pt.X + Constants.YT_EVENT_NODE_WIDTH / 2 - Constants.YT_EVENT_NODE_HEIGHT/ 2;
            ptLeft.Y = pt.Y + Constants.YT_EVENT_NODE_HEIGHT + Constants.YT_EVENT_GATE_SEP;
            if (emGateType == YtLogicGateType.YTALIKETRANSITGATE)
            {
                ndNoteGate = CreateLogicAlikeTransitGateNode(caseFlow, ndEvent, ptLeft, nLevel, sDstNodeName, sAliasWholeStr);
                // The raw alias string is kept on the event, while the gate's text box shows only
                // the values extracted from it.
                ndEvent.Properties["AliasWholeStr"].Value = sAliasWholeStr;
                ndNoteGate.Parent = ndEvent;
                ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
                ndNoteGate.Selectable = false;
                caseFlow.AddLink(lkNodeGate, ndEvent, ndNoteGate);
            }
            else
            {
                ndNoteGate = CreateLogicTransitGateNode(caseFlow, ptLeft, nLevel, sDstNodeName);
                ndNoteGate.Parent = ndEvent;
                ndNoteGate.AttachmentStyle = AttachmentStyle.Free;
				ndNoteGate.Selectable = false;
				caseFlow.AddLink(lkNodeGate, ndEvent, ndNoteGate);
            }

            return ndEvent;
        }

        /// <summary>
        /// Builds an AND-shaped gate with GateType "9". It overlays a second node of identical
        /// position and size in transit shape as an unselectable child, so both outlines are drawn
        /// together.
        /// </summary>
        private static Node CreateLogicPriAndGateNode(CaseFlow caseFlow, Point pt, int nLevel)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.And; //and gate gdl
            ndGate.Shape.Orientation = ShapeOrientation.East;
            ndGate.Tag = YtLogicGateType.YTDYNPRIANDGATE;
            ndGate.Tooltip = "优先与门";
            ndGate.Properties["GateType"].Value = "9";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            Node ndInnerTri = new Node(pt.X,
                   pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            caseFlow.Nodes.Add(ndInnerTri);
            ndInnerTri.Shape.Style = ShapeStyle.Transit; 
            ndInnerTri.Selectable = false;
            ndInnerTri.Parent = ndGate;
            ndInnerTri.AttachmentStyle = AttachmentStyle.Free;
            return ndGate;
        }

        /// <summary>
        /// Builds a text-box gate labelled "SEQ" with GateType "10" and no child nodes.
        /// </summary>
        private static Node CreateLogicDynSeqAndGateNode(CaseFlow caseFlow, Point pt, int nLevel)
        {
            Node ndGate;

            // The box is 10 wider than a gate and shifted 5 left, so its center X matches that of
            // a normal gate at pt. Its height is two thirds of the gate width and it is moved down
            // a sixth of the gate height. For example, with a 40x50 gate at (230,170), it covers
            // 50x26 at (225,178).
            ndGate = new Node(pt.X - 5, pt.Y + Constants.YT_GATE_NODE_HEIGHT / 6,
                Constants.YT_GATE_NODE_WIDTH + 10, Constants.YT_GATE_NODE_WIDTH * 2/3, "SEQ");
            ndGate.Shape.Style = ShapeStyle.TextBox;
            ndGate.Tag = YtLogicGateType.YTDYNSEQANDGATE; 
            ndGate.Tooltip = "顺序相关门"; 
            ndGate.Properties["GateType"].Value = "10";
            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            return ndGate;
        }

        /// <summary>
        /// Builds an "FDEP" gate at pt with Level "0". It draws a copy of the trigger node to the
        /// left of the gate and copies of each dependent event in a row below it. Each copy is an
        /// unselectable child of the gate joined by an invisible link. The source nodes are read
        /// but not changed.
        /// </summary>
        public static void CreateLogicDynFuncRelGateNode(CaseFlow caseFlow, Point pt, Node ndTrig, List<Node> lEventNodeList)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y,
                Constants.YT_FUNC_REL_GATE_WIDTH, Constants.YT_FUNC_REL_GATE_HEIGHT, "FDEP");
            ndGate.Shape.Style = ShapeStyle.TextBox;
            int nIndex = -1;
            string sEventType = "";
            int len = 0;
            Link lkLogicGate = null;
            ndGate.Tag = YtLogicGateType.YTDYNFUNCRELGATE; 
            ndGate.Tooltip = "功能相关门（动态）"; 
            ndGate.Properties["GateType"].Value = "14";
            ndGate.Properties["Level"].Value = Convert.ToString(0);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            Node ndTrigEvent;
            // The trigger copy is made only when the trigger's EventType parses to the basic or
            // bottom event code. Convert.ToInt32 throws FormatException on non-numeric text, and
            // an empty value skips the block.
            if (ndTrig.Properties["EventType"].Value != null)
            {
                sEventType = Convert.ToString(ndTrig.Properties["EventType"].Value);
                len = sEventType.Length;
                if (len > 0)
                {
                    nIndex = Convert.ToInt32(sEventType);
                    if (nIndex == (int)YtEventType.BASICEVENT)
                    {
                        // A basic trigger is placed one event width plus one sibling gap left of
                        // the gate and centered vertically on it. For example, with a 100x50
                        // event, a gap of 20, an 80x40 gate at (400,300), the copy sits at
                        // (280,295).
                        ndTrigEvent = new Node(pt.X - Constants.YT_EVENT_NODE_WIDTH - Constants.YT_BROTHER_EVENT_GAP,
                           pt.Y + (Constants.YT_FUNC_REL_GATE_HEIGHT - Constants.YT_EVENT_NODE_HEIGHT) / 2,
                           Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, "");
                        caseFlow.Nodes.Add(ndTrigEvent);
                        ndTrigEvent.Text = ndTrig.Text;
                        ndTrigEvent.Shape.Style = ShapeStyle.TextBox;
                        // The copy stores the source node's Index as a string under OriIndex,
                        // which is what ties the drawing back to the original node.
                        ndTrigEvent.Properties["OriIndex"].Value = Convert.ToString(ndTrig.Index);
                        ndTrigEvent.Properties["NodeType"].Value = "0";
                        ndTrigEvent.Selectable = false;
                        ndTrigEvent.Parent = ndGate;
                        ndTrigEvent.AttachmentStyle = AttachmentStyle.Free;

                        lkLogicGate = new Link();
                        lkLogicGate.ArrowDst.Style = ArrowStyle.None;
                        lkLogicGate.Line.Style = LineStyle.None;
                        lkLogicGate.Selectable = false;
                        caseFlow.AddLink(lkLogicGate, ndGate, ndTrigEvent);
                    }
                    else if (nIndex == (int)YtEventType.BOTTOMEVENT)
                    {
                        // A bottom-event trigger is offset one event width to the left, without
                        // the sibling gap, and centered vertically using the bottom-event size.
                        ndTrigEvent = new Node(pt.X - Constants.YT_EVENT_NODE_WIDTH,
                            pt.Y + (Constants.YT_FUNC_REL_GATE_HEIGHT-Constants.YT_BOTTOM_EVENT_NODE_SIZE)/2,
                            Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, "");
                        caseFlow.Nodes.Add(ndTrigEvent);
                        ndTrigEvent.Text = ndTrig.Text;
                        ndTrigEvent.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
                        ndTrigEvent.Properties["OriIndex"].Value = Convert.ToString(ndTrig.Index);
                        ndTrigEvent.Properties["NodeType"].Value = "0";
                        ndTrigEvent.Selectable = false;
                        ndTrigEvent.Parent = ndGate;
                        ndTrigEvent.AttachmentStyle = AttachmentStyle.Free;

                        lkLogicGate = new Link();
                        lkLogicGate.ArrowDst.Style = ArrowStyle.None;
                        lkLogicGate.Line.Style = LineStyle.None;
                        lkLogicGate.Selectable = false;
                        caseFlow.AddLink(lkLogicGate, ndGate, ndTrigEvent);
                    }
                }
            }

            // The row width assumes each child is event-width wide with one gap between
            // neighbours. For example, 3 children of width 100 with a gap of 20 give 3*100 + 2*20
            // = 340. An empty list gives minus one gap and draws nothing.
            int nCnt = lEventNodeList.Count;
            int nOrder = 0;
            Point pt2 = new Point(0, 0);
            Node ndEvent = null;
            Point pt1 = new Point(0, 0);
            int nSpan = 0;
            int nHalfSpan = 0;
            nSpan = nCnt * Constants.YT_EVENT_NODE_WIDTH + (nCnt-1)*Constants.YT_BROTHER_EVENT_GAP;

            // With exactly one child, the width becomes that child's own width, so a single bottom
            // event is centered by its own size. The same FormatException applies here if its
            // EventType is not numeric.
            if (nCnt == 1)
            {
                Node ndTemp = lEventNodeList[0];
                if (ndTemp.Properties["EventType"].Value != null)
                {
                    sEventType = Convert.ToString(ndTemp.Properties["EventType"].Value);
                    len = sEventType.Length;
                    if (len > 0)
                    {
                        nIndex = Convert.ToInt32(sEventType);
                        if (nIndex == (int)YtEventType.BASICEVENT)
                        {
                            nSpan = Constants.YT_EVENT_NODE_WIDTH;
                        }
                        else if (nIndex == (int)YtEventType.BOTTOMEVENT)
                        {
                            nSpan = Constants.YT_BOTTOM_EVENT_NODE_SIZE;
                        }
                    }
                }
            }

            // The row is centered under the gate: start X = gate X + half the gate width - half
            // the span. For example, with an 80-wide gate at 400 and a span of 340, the row starts
            // at 270, one separator below the gate's bottom.
            nHalfSpan = nSpan / 2;
            pt2.X = pt.X + Constants.YT_FUNC_REL_GATE_WIDTH / 2 - nHalfSpan;
            pt2.Y = pt.Y + Constants.YT_FUNC_REL_GATE_HEIGHT + Constants.YT_EVENT_GATE_SEP;
            pt1.Y = pt2.Y;

            // Each child's X steps by one event width plus one gap for every list position, so
            // bottom events also use the wider step. Entries with a missing or empty EventType, or
            // with a code other than basic or bottom, still advance nOrder and leave an empty slot
            // in the row.
            foreach (Node nd in lEventNodeList)
            {
                if (nd.Properties["EventType"].Value != null)
                {
                    sEventType = Convert.ToString(nd.Properties["EventType"].Value);
                    len = sEventType.Length;
                    if (len > 0)
                    {
                        pt1.X = pt2.X + (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP) * nOrder;
                        nIndex = Convert.ToInt32(sEventType);
                        if (nIndex == (int)YtEventType.BASICEVENT)
                        {
                            ndEvent = new Node(pt1.X, pt1.Y,
                                Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, "");
                            ndEvent.Text = nd.Text;
                            ndEvent.Shape.Style = ShapeStyle.TextBox;
                            // Here OriIndex stores the index as an int, while the trigger copy
                            // above stores it as a string, so code that reads it should convert it
                            // rather than cast it.
                            ndEvent.Properties["OriIndex"].Value = Convert.ToInt32(nd.Index);
                            ndEvent.Properties["NodeType"].Value = "0";
                            ndEvent.XSizeable = false;
                            ndEvent.YSizeable = false;
                            ndEvent.RemoveChildren = false;
                            ndEvent.LabelEdit = false;
                            caseFlow.Nodes.Add(ndEvent);
                            ndEvent.Selectable = false;
                            ndEvent.Parent = ndGate;
                            ndEvent.AttachmentStyle = AttachmentStyle.Free;

                            lkLogicGate = new Link();
                            lkLogicGate.ArrowDst.Style = ArrowStyle.None;
                            lkLogicGate.Line.Style = LineStyle.None;
                            lkLogicGate.Selectable = false;
                            caseFlow.AddLink(lkLogicGate, ndGate, ndEvent);
                        }
                        else if (nIndex == (int)YtEventType.BOTTOMEVENT)
                        {
                            ndEvent = new Node(pt1.X, pt1.Y,
                               Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, "");
                            ndEvent.Text = nd.Text;
                            ndEvent.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
                            ndEvent.Properties["OriIndex"].Value = Convert.ToInt32(nd.Index);
                            ndEvent.Properties["NodeType"].Value = "0";
                            ndEvent.XSizeable = false;
                            ndEvent.YSizeable = false;
                            ndEvent.RemoveChildren = false;
                            ndEvent.LabelEdit = false;
                            caseFlow.Nodes.Add(ndEvent);
                            ndEvent.Selectable = false;
                            ndEvent.Parent = ndGate;
                            ndEvent.AttachmentStyle = AttachmentStyle.Free;

                            lkLogicGate = new Link();
                            lkLogicGate.ArrowDst.Style = ArrowStyle.None;
                            lkLogicGate.Line.Style = LineStyle.None;
                            lkLogicGate.Selectable = false;
                            caseFlow.AddLink(lkLogicGate, ndGate, ndEvent);
                        }
                    }
                }

                nOrder++;
            }
        }

        /// <summary>
        /// Builds a text-box spare gate whose label, Tag, tooltip and GateType come from nType: 0,
        /// 1 and 2 select "CSP", "WSP" and "HSP". Any other value leaves the label empty and no
        /// GateType. A small unselectable box is always added in the gate's lower-right corner.
        /// </summary>
        private static Node CreateLogicDynRepoGateNode(CaseFlow caseFlow, Point pt, int nLevel, int nType)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y, Constants.YT_GATE_NODE_WIDTH, Constants.YT_GATE_NODE_HEIGHT, "");
            ndGate.Shape.Style = ShapeStyle.TextBox;
            if (nType == 0)
            {
                ndGate.Text = "CSP";
                ndGate.Tag = YtLogicGateType.YTDYNCOLDREPOGATE;
                ndGate.Tooltip = "冷备件门";
                ndGate.Properties["GateType"].Value = "11";
            }
            else if (nType == 1)
            {
                ndGate.Text = "WSP";
                ndGate.Tag = YtLogicGateType.YTDYNWARMREPOGATE;
                ndGate.Tooltip = "温备件门";
                ndGate.Properties["GateType"].Value = "12";
            }
            else if (nType == 2)
            {
                ndGate.Text = "HSP";
                ndGate.Tag = YtLogicGateType.YTDYNHOTREPOGATE;
                ndGate.Tooltip = "热备件门";
                ndGate.Properties["GateType"].Value = "13";
            }

            ndGate.Properties["Level"].Value = Convert.ToString(nLevel);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            // The inner box covers the right half of the gate's width and its bottom third. For
            // example, with a 40x50 gate at (230,170), it is 20x16 at (250,203).
            Node ndInnerTri = new Node(pt.X + Constants.YT_GATE_NODE_WIDTH / 2,
                   pt.Y + Constants.YT_GATE_NODE_HEIGHT*2/3, Constants.YT_GATE_NODE_WIDTH / 2
                   , Constants.YT_GATE_NODE_HEIGHT / 3, "");
            caseFlow.Nodes.Add(ndInnerTri);
            ndInnerTri.Shape.Style = ShapeStyle.TextBox;
            ndInnerTri.Selectable = false;
            ndInnerTri.Parent = ndGate;
            ndInnerTri.AttachmentStyle = AttachmentStyle.Free;

            return ndGate;
        }

        /// <summary>
        /// Same FDEP gate and child row as CreateLogicDynFuncRelGateNode. Instead of copying an
        /// existing trigger node, it creates a new bottom-event trigger named sTrigNodeName with
        /// the given value. Unlike the copied nodes, this trigger is selectable.
        /// </summary>
        public static void CreateLogicDynFuncRelGateNodeWithNewTrig(CaseFlow caseFlow, Point pt, string sTrigNodeName
            ,double dTriProb, List<Node> lEventNodeList)
        {
            Node ndGate;

            ndGate = new Node(pt.X, pt.Y,
                Constants.YT_FUNC_REL_GATE_WIDTH, Constants.YT_FUNC_REL_GATE_HEIGHT, "FDEP");
            ndGate.Shape.Style = ShapeStyle.TextBox;
            int nIndex = -1;
            string sEventType = "";
            int len = 0;
            Link lkLogicGate = null;
            ndGate.Tag = YtLogicGateType.YTDYNFUNCRELGATE;
            ndGate.Tooltip = "功能相关门（动态）";
            ndGate.Properties["GateType"].Value = "14";
            ndGate.Properties["Level"].Value = Convert.ToString(0);
            ndGate.Properties["NodeType"].Value = "1";
            ndGate.XSizeable = false;
            ndGate.YSizeable = false;
            ndGate.RemoveChildren = false;
            ndGate.LabelEdit = false;
            caseFlow.Nodes.Add(ndGate);

            Node ndTrigEvent;

            // The new trigger always uses the bottom-event size and style. It is one event width
            // left of the gate and centered vertically on it, the same as a copied bottom trigger.
            ndTrigEvent = new Node(pt.X - Constants.YT_EVENT_NODE_WIDTH,
                pt.Y + (Constants.YT_FUNC_REL_GATE_HEIGHT - Constants.YT_BOTTOM_EVENT_NODE_SIZE) / 2,
                Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, "");
            caseFlow.Nodes.Add(ndTrigEvent);
            ndTrigEvent.Text = sTrigNodeName;
            ndTrigEvent.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
            // The trigger stores "-1" under OriIndex because it is new and not copied from any
            // existing node.
            ndTrigEvent.Properties["OriIndex"].Value = "-1";
            // The value is stored as the project's data mode reads it (a probability or a failure
            // rate). A value of zero or below leaves it unset on the trigger.
            if (dTriProb > 0)
            {
                ndTrigEvent.Properties[ProjectInfo.Instance.m_nDataMode == 0 ? "Prob" : "Lamda"].Value = Convert.ToString(dTriProb);
            }
            ndTrigEvent.Properties["NodeType"].Value = "0";
            // The new trigger is marked as a bottom event with EventType "2". The copied triggers
            // in the other FDEP method get no EventType.
            ndTrigEvent.Properties["EventType"].Value = "2";
            ndTrigEvent.Selectable = true;
            ndTrigEvent.Parent = ndGate;
            ndTrigEvent.AttachmentStyle = AttachmentStyle.Free;

            lkLogicGate = new Link();
            lkLogicGate.ArrowDst.Style = ArrowStyle.None;
            lkLogicGate.Line.Style = LineStyle.None;
            lkLogicGate.Selectable = false;
            caseFlow.AddLink(lkLogicGate, ndGate, ndTrigEvent);

            int nCnt = lEventNodeList.Count;
            int nOrder = 0;
            Point pt2 = new Point(0, 0);
            Node ndEvent = null;
            Point pt1 = new Point(0, 0);
            int nSpan = 0;
            int nHalfSpan = 0;
            // This row layout is identical to the one in CreateLogicDynFuncRelGateNode. It uses
            // the same span, the same single-child width and the same per-position step, so any
            // change to one should be made to both.
            nSpan = nCnt * Constants.YT_EVENT_NODE_WIDTH + (nCnt - 1) * Constants.YT_BROTHER_EVENT_GAP;

            if (nCnt == 1)
            {
                Node ndTemp = lEventNodeList[0];
                if (ndTemp.Properties["EventType"].Value != null)
                {
                    sEventType = Convert.ToString(ndTemp.Properties["EventType"].Value);
                    len = sEventType.Length;
                    if (len > 0)
                    {
                        nIndex = Convert.ToInt32(sEventType);
                        if (nIndex == (int)YtEventType.BASICEVENT)
                        {
                            nSpan = Constants.YT_EVENT_NODE_WIDTH;
                        }
                        else if (nIndex == (int)YtEventType.BOTTOMEVENT)
                        {
                            nSpan = Constants.YT_BOTTOM_EVENT_NODE_SIZE;
                        }
                    }
                }
            }

            nHalfSpan = nSpan / 2;
            pt2.X = pt.X + Constants.YT_FUNC_REL_GATE_WIDTH / 2 - nHalfSpan;
            pt2.Y = pt.Y + Constants.YT_FUNC_REL_GATE_HEIGHT + Constants.YT_EVENT_GATE_SEP;
            pt1.Y = pt2.Y;

            // Non-basic, non-bottom or unparseable entries still take up a slot, because nOrder
            // advances on every pass.
            foreach (Node nd in lEventNodeList)
            {
                if (nd.Properties["EventType"].Value != null)
                {
                    sEventType = Convert.ToString(nd.Properties["EventType"].Value);
                    len = sEventType.Length;
                    if (len > 0)
                    {
                        pt1.X = pt2.X + (Constants.YT_EVENT_NODE_WIDTH + Constants.YT_BROTHER_EVENT_GAP) * nOrder;
                        nIndex = Convert.ToInt32(sEventType);
                        if (nIndex == (int)YtEventType.BASICEVENT)
                        {
                            ndEvent = new Node(pt1.X, pt1.Y,
                                Constants.YT_EVENT_NODE_WIDTH, Constants.YT_EVENT_NODE_HEIGHT, "");
                            ndEvent.Text = nd.Text;
                            ndEvent.Shape.Style = ShapeStyle.TextBox;
                            ndEvent.Properties["OriIndex"].Value = Convert.ToInt32(nd.Index);
                            ndEvent.Properties["NodeType"].Value = "0";
                            ndEvent.XSizeable = false;
                            ndEvent.YSizeable = false;
                            ndEvent.RemoveChildren = false;
                            ndEvent.LabelEdit = false;
                            caseFlow.Nodes.Add(ndEvent);
                            ndEvent.Selectable = false;
                            ndEvent.Parent = ndGate;
                            ndEvent.AttachmentStyle = AttachmentStyle.Free;

                            lkLogicGate = new Link();
                            lkLogicGate.ArrowDst.Style = ArrowStyle.None;
                            lkLogicGate.Line.Style = LineStyle.None;
                            lkLogicGate.Selectable = false;
                            caseFlow.AddLink(lkLogicGate, ndGate, ndEvent);
                        }
                        else if (nIndex == (int)YtEventType.BOTTOMEVENT)
                        {
                            ndEvent = new Node(pt1.X, pt1.Y,
                               Constants.YT_BOTTOM_EVENT_NODE_SIZE, Constants.YT_BOTTOM_EVENT_NODE_SIZE, "");
                            ndEvent.Text = nd.Text;
                            ndEvent.Shape.Style = ShapeStyle.EllipseShapeGradientTLPressed;
                            ndEvent.Properties["OriIndex"].Value = Convert.ToInt32(nd.Index);
                            ndEvent.Properties["NodeType"].Value = "0";
                            ndEvent.XSizeable = false;
                            ndEvent.YSizeable = false;
                            ndEvent.RemoveChildren = false;
                            ndEvent.LabelEdit = false;
                            caseFlow.Nodes.Add(ndEvent);
                            ndEvent.Selectable = false;
                            ndEvent.Parent = ndGate;
                            ndEvent.AttachmentStyle = AttachmentStyle.Free;

                            lkLogicGate = new Link();
                            lkLogicGate.ArrowDst.Style = ArrowStyle.None;
                            lkLogicGate.Line.Style = LineStyle.None;
                            lkLogicGate.Selectable = false;
                            caseFlow.AddLink(lkLogicGate, ndGate, ndEvent);
                        }
                    }
                }

                nOrder++;
            }
        }
        #endregion
    }
}
