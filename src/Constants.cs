namespace pledit
{
    /// <summary>
    /// 程序公用常量：节点尺寸与间距、文件名后缀、表达式符号与类型名称，以及各类枚举。
    /// Values that are also written into node properties ("NodeType", "EventType", "GateType",
    /// "EnumIndex", "Style", ...) must stay equal to the digit strings the node factories write.
    /// </summary>
    public static class Constants
    {
        #region 节点尺寸与间距 (layout, in pixels)

        public const int YT_EVENT_NODE_WIDTH = 100;
        public const int YT_EVENT_NODE_HEIGHT = 40;
        public const int YT_GATE_NODE_WIDTH = 40;
        public const int YT_GATE_NODE_HEIGHT = 30;
        // Bottom and sub-tree events are circles centred in an event-width slot.
        public const int YT_BOTTOM_EVENT_NODE_SIZE = 60;
        public const int YT_SONTREE_EVENT_NODE_SIZE = 60;
        // Horizontal gap between sibling events.
        public const int YT_BROTHER_EVENT_GAP = 20;
        // Vertical gap between an event and the gate under it.
        public const int YT_EVENT_GATE_SEP = 20;
        // Vertical gap between a gate and the events under it.
        public const int YT_TREE_LEVELHEITH = 40;
        // Vertical gap between a node and its children in the expression tree.
        public const int YT_EXP_TREE_LEVELHEITH = 60;
        // The functional-dependency gate is as tall as the bottom-event copy of its trigger,
        // which is centred on it.
        public const int YT_FUNC_REL_GATE_WIDTH = 60;
        public const int YT_FUNC_REL_GATE_HEIGHT = 60;
        public const int YT_FUNC_REL_GATE_BROTHER_GAP = 40;
        // MoveLoc direction: 0 moves vertically (the menu's up/down items pass 0).
        public const int YT_MOVE_LOC_VERI = 0;

        #endregion

        #region 文件与目录

        // The new-project code writes Path\Name\Name.pl, and the project file is then reopened by
        // that path.
        public const string PROJECT_SUFFIX = ".pl";
        public const string FILE_SUFFIX = ".fta";
        // Tree files found by scanning a folder.
        public const string MODEL_FILE_SUFFIX = FILE_SUFFIX;
        // The expression explorer opens and deletes the same files with FILE_SUFFIX and
        // EXP_FILE_SUFFIX, so the two must be equal.
        public const string EXP_FILE_SUFFIX = FILE_SUFFIX;
        // Patterns are saved in the "patternlib" folder.
        public const string PATTEN_DIRECTORY = "patternlib";
        public const string PATTERN_SUFFIX = ".pat";

        #endregion

        #region 节点类型、状态 (values of the NodeType / EventType / GateType properties)

        // NodeType "0" marks an event.
        public const int YT_EVENT_NODE = 0;

        // EventType values: 1 is a middle event; 2 (bottom), 3 (unknown) and 4 (sub-tree) end a
        // branch.
        public const int YT_NODE_STATE_INTERMEDIATE = 1;
        public const int YT_NODE_STATE_NORMAL = 2;
        public const int YT_NODE_STATE_TERMINATOR = 3;
        public const int YT_NODE_STATE_DYNAMIC = 4;

        // GateType values of the dynamic gates.
        public const int YT_GATE_SPARESPARE = 11;
        public const int YT_GATE_WARMSTANDBY = 12;
        public const int YT_GATE_HOTSTANDBY = 13;
        public const int YT_GATE_FDEP = 14;

        // Sub-tree independence, as returned by GetSonTreeIndependentState: 0 shares events with
        // other branches, 1 is independent, 2 repeats events only inside its own family.
        public const int YT_TREE_INDE_STATE_SAME = 0;
        public const int YT_TREE_INDE_STATE_MULTI = 2;

        // Project data mode 0 is probability, 1 failure rate.
        public const int YT_DATA_MODE_PROB = 0;
        // Cut-set type 0 is a static minimal cut set, 1 a dynamic one.
        public const int YT_CUT_SET_TYPE_DYNAMIC = 1;
        // ParseTreeProcessForm mode 2 runs ComputeProbImpoRate.
        public const int YT_COMPUTE_STRU_IMPO_RATE_BY_PROB_RATE = 2;

        #endregion

        #region 表达式符号与操作数

        public const string YT_FUNUSE_OPERATOR_STR = "()";
        public const string YT_ELEM_OPERATOR_STR = "[]";
        public const string YT_CAST_OPERATOR_STR = "(类型)";
        public const string YT_CONTRA_OPERATOR_STR = "!";
        public const string YT_BIT_CONTRA_OPERATOR_STR = "~";
        public const string YT_MUL_OPERATOR_STR = "*";
        public const string YT_DIV_OPERATOR_STR = "/";
        public const string YT_MOD_OPERATOR_STR = "%";
        public const string YT_ADD_OPERATOR_STR = "+";
        public const string YT_SUB_OPERATOR_STR = "-";
        public const string YT_BIGGER_OPERATOR_STR = ">";
        public const string YT_SMALLER_OPERATOR_STR = "<";
        public const string YT_EUQUAL_OR_BIGGER_OPERATOR_STR = ">=";
        public const string YT_EUQUAL_OR_SMALLER_OPERATOR_STR = "<=";
        public const string YT_EQUAL_OPERATOR_STR = "==";
        public const string YT_NOT_EQUAL_OPERATOR_STR = "!=";
        public const string YT_BIT_AND_OPERATOR_STR = "&";
        public const string YT_BIT_OR_OPERATOR_STR = "|";
        public const string YT_AND_OPERATOR_STR = "&&";
        public const string YT_OR_OPERATOR_STR = "||";
        public const string YT_ASSIGN_OPERATOR_STR = "=";

        public const string YT_STR_VAR_OPERANT = "变量";
        public const string YT_STR_INT_CONST_OPERANT = "整数常量";
        public const string YT_STR_FLOAT_CONST_OPERANT = "小数常量";
        public const string YT_STR_CHAR_CONST_OPERANT = "字符常量";
        public const string YT_STR_CONST_STR_OPERANT = "字符串常量";
        public const string YT_STR_CONST_ENUM_OPERANT = "选项常量";
        public const string YT_STR_CONST_BOOL_OPERANT = "逻辑常量";

        // Base type names; OperantForm also tests "整数", "小数" and "逻辑" literally.
        public const string YT_STR_BASE_TYPE_LOGIC = "逻辑";
        public const string YT_STR_BASE_TYPE_CHAR = "字符";
        public const string YT_STR_BASE_TYPE_INT = "整数";
        public const string YT_STR_BASE_TYPE_FLOAT = "小数";
        public const string YT_STR_BASE_TYPE_STRING = "字符串";

        public const string YT_STRUCT_DATA_STYLE_NAME = "结构";
        public const string YT_ENUM_DATA_STYLE_NAME = "选项";
        public const string YT_ENUM_ELEM_NAME = "选项值";
        public const string YT_FUN_PARAM_DATA_NAME = "入口数据";
        public const string YT_FUN_PROCEDURE_DATA_NAME = "过程数据";
        public const string YT_FUN_SHARE_DATA_NAME = "共享数据";

        #endregion

        #region 模块与模式节点名称 (node text and tooltip; tooltips are compared with them)

        public const string M_AWAY_GOAL = "Away Goal";
        public const string M_AWAY_CONTEXT = "Away Context";
        public const string M_AWAY_SOLUTION = "Away Solution";
        public const string M_MODULE = "Module";
        public const string M_CONTRACT = "Contract";
        public const string M_MODULE_IDENTITY = "Module Identifier";
        public const string P_OPTIONAL = "Optional";
        public const string P_MULTIPLICITY = "Multiplicity";
        public const string P_SIMPLEOPTIONAL = "Simple Optional";
        public const string P_UNDEVELOPED = "Undeveloped";
        public const string P_UNINSTANTIATED = "Uninstantiated";
        public const string P_UNDEVELOPEDANDUNINSTANTIATED = "Undeveloped And Uninstantiated";

        #endregion

        #region 枚举

        /// <summary>事件类型，即节点属性 EventType 的值。</summary>
        public enum YtEventType
        {
            TOPEVENT = 0,
            BASICEVENT = 1,     // 中间事件
            BOTTOMEVENT = 2,
            UNKNOWNEVENT = 3,   // 未探明事件
            SONTREEEVENT = 4,
            // Names of the leaf kinds 3 and 4 used by the simulation code.
            IDLEEVENT = UNKNOWNEVENT,
            HOUSEEVENT = SONTREEEVENT,
        }

        /// <summary>逻辑门类型，即节点属性 GateType 的值，也是属性对话框中门类型列表的序号。</summary>
        public enum YtLogicGateType
        {
            YTANDGATE = 0,
            YTORGATE = 1,
            YTNOTGATE = 2,
            YTXORGATE = 3,
            YTFORBIDGATE = 4,       // 禁门，第一个输出为条件事件
            YTSEQANDGATE = 5,       // 顺序与门，第一个输出为条件事件
            YTDECGATE = 6,          // 表决门
            YTTRANSITGATE = 7,
            YTALIKETRANSITGATE = 8,
            YTDYNPRIANDGATE = 9,    // 9 and above are dynamic gates
            YTDYNSEQANDGATE = 10,
            YTDYNCOLDREPOGATE = 11,
            YTDYNWARMREPOGATE = 12,
            YTDYNHOTREPOGATE = 13,
            YTDYNFUNCRELGATE = 14,
            // Other names for the same gates.
            YTNOT = YTNOTGATE,
            YTXOR = YTXORGATE,
            GT_NOT = YTNOTGATE,
            GT_XOR = YTXORGATE,
            GT_RIF = YTFORBIDGATE,
            GT_VOT = YTDECGATE,
            GT_TRANSIT = YTTRANSITGATE,
            YTTIMEDELAYGATE = YTSEQANDGATE,
            YTVOTINGGATE = YTDECGATE,
            YTFIREGATE = YTALIKETRANSITGATE,    // needs no input, like the transfer gate
            YTUNIQUEGATE = YTDYNCOLDREPOGATE,
            YTSAVINGGATE = YTDYNWARMREPOGATE,   // its spares need dormant data
            YTMINCUTGATE = YTDYNHOTREPOGATE,
            YTFDEPGATE = YTDYNFUNCRELGATE,
            // No gate at all; matches no GateType value.
            YTNULLGATE = -1,
        }

        /// <summary>GateType values under the names used by the simulation code.</summary>
        public enum YtGateType
        {
            LOG4 = (int)YtLogicGateType.YTFORBIDGATE,
            LOG5 = (int)YtLogicGateType.YTSEQANDGATE,
            TRANSIT = (int)YtLogicGateType.YTALIKETRANSITGATE,
            LOG7 = (int)YtLogicGateType.YTDYNPRIANDGATE,
            LOG8 = (int)YtLogicGateType.YTDYNSEQANDGATE,
            LOG9 = (int)YtLogicGateType.YTDYNCOLDREPOGATE,
            LOG10 = (int)YtLogicGateType.YTDYNWARMREPOGATE,
            LOG11 = (int)YtLogicGateType.YTDYNHOTREPOGATE,
            FUNCREL6 = (int)YtLogicGateType.YTDYNFUNCRELGATE,
        }

        /// <summary>EventType values under the names used by the model check.</summary>
        public enum YtBasicEventType
        {
            YTTOPEVENT = (int)YtEventType.TOPEVENT,
            YTSTATEEVENT = (int)YtEventType.BOTTOMEVENT,
            YTLAPSEEVENT = (int)YtEventType.UNKNOWNEVENT,
            YTSONTREETYPE = (int)YtEventType.SONTREEEVENT,
        }

        /// <summary>
        /// NodeType values. Constants rather than an enum, because some callers compare them with
        /// an int directly.
        /// </summary>
        public static class YtNodeType
        {
            public const int EVENTNODE = 0;
            public const int GATENODE = 1;
            public const int NODE_EVENT = EVENTNODE;
            // A selected gate stands for the event above it.
            public const int NODE_BASEEVENT = GATENODE;
            public const int YT_GATE_NODE = GATENODE;
            // Sub-trees are moved by their root event.
            public const int YT_ROOT_NODE = EVENTNODE;
            public const int YT_WORKSPACE_EVENTNODE = EVENTNODE;
            public const int YT_WORKSPACE_LOGICGATE = GATENODE;
            public const int ndEvent = EVENTNODE;
        }

        /// <summary>TransitSign 0 marks the sign node beside the transferred source.</summary>
        public enum YtTransitSign
        {
            TRANSEVENT = 0,
        }

        /// <summary>AlikeTransitSign "1" is written on alike transfer gates.</summary>
        public enum YtLogicAlikeTransitSign
        {
            YT_LOGIC_ALIKE_TRANSIFT_KS = 1,
        }

        /// <summary>Distribution function of a bottom event (DistributeFun).</summary>
        public enum YtDistributeFunc
        {
            CONSTANTODE = 0,    // 指数分布（常故障率）
            NORMALDISTR = 1,    // 正态分布
        }

        /// <summary>Project data mode; compared with int fields.</summary>
        public static class YtDataMode
        {
            public const int PROBMODE = YT_DATA_MODE_PROB;
        }

        /// <summary>Analysis stage passed to GetTreeValidState by Mainform.</summary>
        public static class YtFTAnyProcStage
        {
            public const int QUAL_SINGLETREE = 0;
            public const int QUAN_SINGLETREE = 1;
            public const int WILDFAILTIME_SIM = 3;
            public const int ANALYSE_SINGLETREE = 4;
            public const int STRUCT_SINGLETREE = 5;
        }

        /// <summary>Product state; 1 is the registered edition, as GetProductState returns it.</summary>
        public static class YtPrdState
        {
            public const int FORMAL = 1;
        }

        public enum YtSimuType
        {
            YTSIMUTOPEVENTHAPPENTIME = 0,
        }

        /// <summary>Argument of SetMenuState.</summary>
        public enum YtOperation
        {
            YTNEWPROJECT,
            YTOPENPROJECT,
            YTOPENTREE,
            YTACTIVATETREENODE,
            YTSLEEPENALLNODES,
            YTSELECTTREE,
            YTNODEADDORDEL,
            YTCLOSETREE,
            YTSELECTPROJECT,
            YTCOPYEVENT,
        }

        /// <summary>Tag of the solution explorer tree nodes. The root is the solution.</summary>
        public enum SolutionLevel
        {
            SOLUTION = 0,
            ROOT = SOLUTION,
            MODULE = 1,
            DIRECTORY = 2,
            FILE = 3,
        }

        /// <summary>Tag of the corner tabs of a contract node.</summary>
        public enum Location
        {
            NORTH_WEST,
            SOUTH_EAST,
        }

        /// <summary>
        /// Tag of argument-structure nodes. Values start at 100: fault-tree nodes carry
        /// YtEventType / YtLogicGateType tags, and the link check unboxes any tag as NodeTag, so
        /// the two ranges must not meet.
        /// </summary>
        public enum NodeTag
        {
            GOAL = 100,
            STRATEGY,
            SOLUTION,
            CONTEXT,
            ASSUMPTION,
            JUSTIFICATION,
            M_AWAY_GOAL,
            M_AWAY_CONTEXT,
            M_AWAY_SOLUTION,
            M_MODULE,
            M_CONTRACT,
            M_MODULE_IDENTITY,
            P_OPTIONAL,
            P_MULTIPLICITY,
            P_SIMPLEOPTIONAL,
            P_UNDEVELOPED,
            P_UNINSTANTIATED,
            P_UNDEVELOPEDANDUNINSTANTIATED,
            PROCESS,
            JUDGE,
            VARDEF,
            PARAMDEF,
            PROJECT,
        }

        /// <summary>
        /// Operator kind, stored as EnumIndex. A function-use node is created with EnumIndex 0,
        /// and a cast node with 2.
        /// </summary>
        public enum YtFuHaoType
        {
            YT_FUNUSE_OPERATOR = 0,
            YT_FUN_USE = YT_FUNUSE_OPERATOR,
            YT_FUNCALL_OPERATOR = YT_FUNUSE_OPERATOR,
            YT_ELEM_OPERATOR = 1,
            YT_CAST_OPERATOR = 2,
            YT_CONTRA_OPERATOR = 3,
            YT_BIT_CONTRA_OPERATOR = 4,
            YT_MUL_OPERATOR = 5,
            YT_DIV_OPERATOR = 6,
            YT_MOD_OPERATOR = 7,
            YT_ADD_OPERATOR = 8,
            YT_SUB_OPERATOR = 9,
            YT_BIGGER_OPERATOR = 10,
            YT_SMALLER_OPERATOR = 11,
            YT_EUQUAL_OR_BIGGER_OPERATOR = 12,
            YT_EUQUAL_OR_SMALLER_OPERATOR = 13,
            YT_EQUAL_OPERATOR = 14,
            YT_NOT_EQUAL_OPERATOR = 15,
            YT_BIT_AND_OPERATOR = 16,
            YT_BIT_OR_OPERATOR = 17,
            YT_AND_OPERATOR = 18,
            YT_OR_OPERATOR = 19,
            YT_ASSIGN_OPERATOR = 20,
        }

        /// <summary>Operand kind, stored as Style.</summary>
        public enum YtOperantType
        {
            YT_VAR_OPERANT = 0,
            YT_INT_CONST_OPERANT = 1,
            YT_FLOAT_CONST_OPERANT = 2,
            YT_CHAR_CONST_OPERANT = 3,
            YT_CONST_STR_OPERANT = 4,
            YT_CONST_ENUM_OPERANT = 5,
            YT_CONST_BOOL_OPERANT = 6,
        }

        public enum YtFunCollectType
        {
        }

        /// <summary>Scope of a variable (YtVariantData.nScopeType).</summary>
        public enum YtScopeType
        {
            YT_GLOBAL_SCOPE = 0,
            YT_LOCAL_SCOPE = 1,
            YT_PARAM_SCOPE = 2,
            YT_ELEM_SCOPE = 3,
        }

        /// <summary>Style of a user-defined type (YtDataTypeData.nStyle): 0 structure, 1 option set.</summary>
        public enum YtDataTypeStyle
        {
            YT_STRUCT = 0,
            YT_ENUM = 1,
        }

        public enum YtDataTypeClass
        {
            YT_BASE_DATATYPE = 0,
            YT_SELF_DEF_DATATYPE = 1,
            YT_IMPORT_DATATYPE = 2,
        }

        /// <summary>
        /// Undo action codes of the expression editor, the same codes the tree editor passes to
        /// BeginAction and the diagram's Action names: 1001 node properties change, 0x3eb (1003)
        /// paste, 1004 add event, 0x3ed (1005) delete event.
        /// </summary>
        public enum YtUndoType
        {
            UT_RENAME = 1001,
            UT_PASTE = 0x3eb,
            UT_INSERT = 1004,
            UT_DELETE = 0x3ed,
        }

        /// <summary>LoadSpecTreeByName: 1 activates the loaded sub-tree window.</summary>
        public enum YtTreeActiveState
        {
            Sub_Tree_Actived = 1,
        }

        /// <summary>CheckExpModel result: 0 is a tree that fails the check, where the check stops.</summary>
        public enum YtTreeStyleFlag
        {
            NODE_MIDFIX = 0,
        }

        public enum YtProbStyle
        {
            YT_REQUIRE_MODIFY = 0,
        }

        /// <summary>Model problems; shown as 1000 + value (required) or 5000 + value (advised).</summary>
        public enum YtModelReqProblem
        {
            YT_FLOW_GRAPH_EMPTY,
            YT_FLOW_GRAPH_LACK_END_NODE,
            YT_FLOW_GRAPH_NODE_WITHOUT_CODE_ELEM,
            YT_FLOW_GRAPH_NODE_UNREACHABLE_TO_START,
            YT_FLOW_GRAPH_NODE_UNREACHABLE_TO_END,
            YT_FLOW_GRAPH_JUDGE_NODE_LACK_FALSE_BRANCH,
            YT_FLOW_GRAPH_CHOOSE_NODE_BRANCH_NOT_ENOUGH,
            YT_FLOW_GRAPH_CHOOSE_NODE_LACK_DEFAULT_BRANCH,
            YT_FLOW_GRAPH_JUDGE_BLOCK_HAVE_MULTI_ENTRANCE,
            YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_MULTI_ENTRANCE,
            YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_MULTI_OUTRANCE,
            YT_FLOW_GRAPH_LOOP_BLOCK_HAVE_ERROR_OUTRANCE,
            YT_FLOW_GRAPH_JUDGE_BLOCK_HAVE_MULTI_GATHER_NODE,
            YT_FLOW_GRAPH_CASE_BRANCH_HAVE_MULTI_ENTRANCE,
            YT_FLOW_GRAPH_CASE_BRANCH_HAVE_LOOP_BREAK,
            YT_FLOW_GRAPH_CHOOSE_BLOCK_HAVE_MULTI_GATHER_NODE,
            YT_FLOW_GRAPH_JUDGE_BLOCK_FIND_GATHER_NODE_FAILED,
            YT_FLOW_NODE_EXP_CHOOSE_HEAD_VAR_NOT_INT_OR_ENUM_TYPE,
            YT_FLOW_NODE_EXP_CHOOSE_HEAD_AND_CASE_DATATYPE_MISMATH,
            YT_FLOW_NODE_EXP_VAR_NOT_EXIST,
            YT_FLOW_NODE_EXP_FUN_NOT_EXIST,
            YT_FLOW_NODE_EXP_FUN_PARAM_COUNT_MISMATCH,
            YT_FLOW_NODE_EXP_FUN_ACT_FORMAL_PARAM_TYPE_MISMATCH,
            YT_FLOW_NODE_EXP_LOGIC_OPERATOR_USE_NOT_LOGIC_OPERANT,
            YT_FLOW_NODE_EXP_ARITH_OPERATOR_USE_NOT_NUM_OPERANT,
            YT_FLOW_NODE_EXP_ARITH_OPERATOR_USE_MIX_TYPE_OPERANT,
            YT_FLOW_NODE_EXP_BIT_OPERATOR_USE_NOT_INT_OPERANT,
            YT_FLOW_NODE_EXP_ASSIGN_OPERATOR_USE_MIX_TYPE_OPERANT,
            YT_FLOW_NODE_EXP_ASSIGN_VAL_TO_FUN_INTERFACE_DATA,
            YT_WARN_FLOW_GRAPH_CHOOSE_NODE_BRANCH_COUNT_EUQAL_THREE,
            YT_WARN_FLOW_DATA_UNUSED_FUN_ENT_DATA,
            YT_WARN_FLOW_DATA_UNUSED_FUN_PROCESS_DATA,
        }

        public enum YtModelAdvProblem
        {
            YT_FLOW_GRAPH_CHOOSE_NODE_BRANCH_COUNT_EUQAL_THREE,
        }

        #endregion
    }

    /// <summary>Event state in the state simulation: evNGT not happened, evHT happened.</summary>
    public enum EventStateTypeCode
    {
        evNGT = 0,
        evHT = 1,
    }
}
