/*
 * A modal dialog that lets the user choose one operand for an expression node, either a variable
 * from m_htWholeVarList or a typed constant. The caller fills the public fields before showing it:
 * the variable table, the node kind, the parent operator and the type of the left operand.
 * OperantForm_Load uses the parent operator and left type to filter the variable list and enable
 * only fitting constant kinds, or locks the dialog to variables through m_bVarOnly. Picking a
 * struct variable opens CompOperandSelForm to choose a member path, resolved through the
 * self-defined type list in ProjectInfo. On confirm the chosen text and its kind are left in
 * m_sOperantStr and m_otOperantType, and m_bConfirm tells the caller whether to read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

namespace pledit.CaseForm
{
	public class OperantForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Maps each variable name the user may pick to its YtVariantData; it must be filled before
		/// the form loads, because Load builds the variable combo box from its keys.
		/// </summary>
		public Hashtable m_htWholeVarList = new Hashtable();
		/// <summary>
		/// Becomes true only when btnConfirm_Click accepts an operand; cancelling or closing the
		/// window leaves it false.
		/// </summary>
		public bool m_bConfirm = false;
		/// <summary>
		/// The accepted operand text: a variable or member path, or a constant already wrapped in
		/// quotes or prefixed with its enum type.
		/// </summary>
		public string m_sOperantStr = "";
		/// <summary>
		/// When true, the constant tab is refused. The caller may set it before showing, and Load
		/// or the page setup methods set it when no constant can fit.
		/// </summary>
		public bool m_bVarOnly = false;
		/// <summary>
		/// Operand kind matching m_sOperantStr; meaningful only when m_bConfirm is true.
		/// </summary>
		public Constants.YtOperantType m_otOperantType;
		/// <summary>
		/// A PROCESS node disables the constant choice in Load.
		/// </summary>
		public Constants.NodeTag m_ntNodeType = Constants.NodeTag.PROCESS;
		/// <summary>
		/// Message shown when the user tries to open the constant tab while m_bVarOnly is set.
		/// </summary>
		public string m_sVarOnlyStr = "";
		/// <summary>
		/// Operator of the parent expression node; Load picks its filtering rules from it, and
		/// confirm uses it for the zero-divisor and negative-index checks.
		/// </summary>
		public Constants.YtFuHaoType m_emFatherOperator = Constants.YtFuHaoType.YT_ADD_OPERATOR;
		public string m_sLeftOperant = "";
		/// <summary>
		/// Data type of the left sibling operand. It selects the allowed variable and constant
		/// types, prefixes enum constants, and gates the zero-divisor and negative-index checks; an
		/// empty value skips these type rules in several branches.
		/// </summary>
		public string m_sLeftOperantDataType = "";

		private IContainer components;

		#region 界面元素
		private RadioButton rdVariant;
		private RadioButton rdConst;
		private Label label1;
		private TabControl tabOperand;
		private TabPage tabVarPage;
		private TabPage tabConstPage;
		private Label label2;
		private GroupBox groupBox2;
		private RadioButton rbChar;
		private RadioButton rbString;
		private RadioButton rbInteger;
		private GroupBox groupBox1;
		private TextBox txConstOperantStr;
		private Label lblInputData;
		private Button btnCancel;
		private Button btnConfirm;
		private Label lblSelVal;
		private ComboBox cbSelVal;
		private TextBox txOperandStr;
		private Label label4;
		private ComboBox cbVarList;
		private Label label5;
		private RadioButton rbDecimal;
		private Label lbNote;
		private RadioButton rbEnum;
		private RadioButton rbLogic;
		#endregion

		/// <summary>
		/// Builds the controls only; type filtering happens later in OperantForm_Load, after the
		/// caller has set the public fields.
		/// </summary>
		public OperantForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Closing without setting m_bConfirm tells the caller the dialog was cancelled.
			Close();
		} // end btnCancel_Click()

		private void tabVarPage_Click(object sender, System.EventArgs e)
		{
		} // end tabVarPage_Click()

		/// <summary>
		/// Looks up sBaseType in the project's self-defined type list and returns the declared type
		/// of its member sMembeName. The first type with that name decides; if the type or the
		/// member is not there, the result is an empty string.
		/// </summary>
		private string GetMemberDataTypeOfCompType(string sMembeName, string sBaseType)
		{
			string sDataType = "";

			List<YtDataTypeData> lstData = ProjectInfo.Instance.m_lSelfDefTypeList;
			List<YtVariantData> lstVarData;
			foreach (YtDataTypeData data in  lstData)
			{
				if (data.sName == sBaseType)
				{
					lstVarData = data.ltMemberList;
					foreach (YtVariantData varData  in  lstVarData)
					{
						if (varData.sName == sMembeName)
						{
							sDataType = varData.sType;

							break;
						} 
					} // end lstVarData.GetEnumerator()

					// Stop at the first type with this name even when the member was not found in
					// it.
					break;
				} // end if
			} // end lstData.GetEnumerator()

			return sDataType;
		} // end GetMemberDataTypeOfCompType() 

		/// <summary>
		/// Resolves a dotted member path relative to sBaseType, one segment per call. For "b.c" on
		/// type T, segment b gives its type in T, say U, and the call recurses with "c" on U, which
		/// has no dot and returns c's declared type in U.
		/// </summary>
		private string GetDataTypeOfCompType(string sRemainStr, string sBaseType)
		{
			string sDataType = "";
			int i, iDotPos = sRemainStr.IndexOf(".");
			int iLen = sRemainStr.Length;
			string sVarName, sNextVarName, sRemVar, sVarType;

			if (iDotPos < 0)
			{
				sVarName = sRemainStr;

				sDataType = GetMemberDataTypeOfCompType(sVarName, sBaseType);
			}
			else
			{
				sVarName = sRemainStr.Substring(0, iDotPos);

				// Everything after the first dot: for "b.c", iDotPos is 1 and the length 3, so
				// Substring(2, 1) yields "c".
				sNextVarName = sRemainStr.Substring(iDotPos + 1, iLen - iDotPos - 1);

				sVarType = GetMemberDataTypeOfCompType(sVarName, sBaseType);

				iDotPos = sVarType.Length;
				// An empty member type means the segment was not found, so the whole path resolves
				// to an empty string.
				if (iDotPos > 0)
				{
					iLen = sRemainStr.Length;

					sDataType = GetDataTypeOfCompType(sNextVarName, sVarType);
				}
			}

			return sDataType;
		} // end GetDataTypeOfCompType()

		// sOperand: 复合类型变量名
		private string GetOperantDataTypeByName(string sOperand)
		{
			// Resolves the data type of a variable name or member path: an exact key in
			// m_htWholeVarList wins; otherwise the text before the first dot is taken as the root
			// variable.
			string sDataType = "";

			if (m_htWholeVarList.ContainsKey(sOperand))
			{
				sDataType = ((YtVariantData)(m_htWholeVarList[sOperand])).sType;
			}
			else
			{
				int iPos = sOperand.IndexOf('.');
				string sVarName = sOperand.Substring(0, iPos);

				if (m_htWholeVarList.ContainsKey(sVarName))
				{
					string sVarType, sRemainStr;
					int iLen = sOperand.Length;
					bool b_bWhole = false;

					sVarType = ((YtVariantData)(m_htWholeVarList[sVarName])).sType;

					b_bWhole = IfCompositeType(sVarType);
					// Only struct roots are walked further; for any other root type the root's own
					// type is returned, whatever follows the dot.
					if (b_bWhole)
					{
						// For "a.b.c" with a of struct type T, the remainder "b.c" is resolved
						// against T.
						sRemainStr = sOperand.Substring(iPos + 1, iLen - iPos - 1);

						sDataType = GetDataTypeOfCompType(sRemainStr, sVarType);
					}
					else
					{
						sDataType = sVarType;
					}
				} // end m_htWhole.ContainsValue()
			} // end

			// An unknown root variable leaves the result empty.
			return sDataType;
		} // end GetOperantDataTypeByName()

		/// <summary>
		/// Returns the self-defined type named sType as the stored object itself, or a fresh object
		/// with an empty sName when no such type exists; callers test sName to tell the two apart.
		/// </summary>
		private YtDataTypeData GetSpecType(string sType)
		{
			YtDataTypeData dtRetData;

			dtRetData = new YtDataTypeData();


			List<YtDataTypeData> lstData = ProjectInfo.Instance.m_lSelfDefTypeList;
			dtRetData.sName = "";
			foreach (YtDataTypeData data in  lstData)
			{
				if (data.sName == sType)
				{
					dtRetData = data;

					break;
				}
			} // end lstData.GetEnumerator()

			return dtRetData;
		} // end GetSpecType()

		// 设置常量页面的数据
		private void SetConstPageByDataType(string sDataType)
		{
			// Configures the constant tab for exactly one required type: the matching kind is
			// enabled and checked, the rest disabled, and either the text box or the value combo
			// box is shown. Logic and enum values are picked from the combo box; the other kinds
			// are typed.
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_LOGIC))
			{
				rbLogic.Enabled = true;
				rbLogic.Checked = true;

				lblSelVal.Visible = true;
				cbSelVal.Visible = true;
				cbSelVal.Items.Clear();
				// Logic constants are picked, not typed; the first entry is selected so the combo
				// box never starts blank.
				cbSelVal.Items.Add("真");
				cbSelVal.Items.Add("假");
				cbSelVal.SelectedIndex = 0;

				rbInteger.Enabled = false;
				rbDecimal.Enabled = false;
				rbChar.Enabled = false;
				rbEnum.Enabled = false;
				rbString.Enabled = false;
				lblInputData.Visible = false;
				txConstOperantStr.Visible = false;
			}
			else
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_CHAR))
			{
				rbChar.Enabled = true;
				rbChar.Checked = true;

				lblInputData.Visible = true;
				txConstOperantStr.Visible = true;

				rbInteger.Enabled = false;
				rbDecimal.Enabled = false;
				rbEnum.Enabled = false;
				rbString.Enabled = false;
				rbLogic.Enabled = false;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
			}
			else
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_INT))
			{
				rbInteger.Enabled = true;
				rbInteger.Checked = true;

				lblInputData.Visible = true;
				txConstOperantStr.Visible = true;

				rbDecimal.Enabled = false;
				rbChar.Enabled = false;
				rbEnum.Enabled = false;
				rbString.Enabled = false;
				rbLogic.Enabled = false;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
			}
			else
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_FLOAT))
			{
				rbDecimal.Enabled = true;
				rbDecimal.Checked = true;

				lblInputData.Visible = true;
				txConstOperantStr.Visible = true;

				// A float slot also accepts an integer constant, so integer stays enabled here.
				rbInteger.Enabled = true;
				rbChar.Enabled = false;
				rbEnum.Enabled = false;
				rbString.Enabled = false;
				rbLogic.Enabled = false;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
			}
			else
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_STRING))
			{
				rbString.Enabled = true;
				rbString.Checked = true;

				lblInputData.Visible = true;
				txConstOperantStr.Visible = true;

				rbInteger.Enabled = false;
				rbChar.Enabled = false;
				rbEnum.Enabled = false;
				rbDecimal.Enabled = false;
				rbLogic.Enabled = false;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
			}
			else // 枚举类型
			{
				// Any other type name is tried as an enum; its member names become the choices in
				// cbSelVal.
				bool bEnumType = TypeOper.IfEnumType(sDataType);

				if (bEnumType)
				{
					rbEnum.Enabled = true;
					rbEnum.Checked = true;

					rbLogic.Enabled = false;
					rbInteger.Enabled = false;
					rbDecimal.Enabled = false;
					rbChar.Enabled = false;
					rbString.Enabled = false;

					lblSelVal.Visible = true;
					cbSelVal.Visible = true;

					lblInputData.Visible = false;
					txConstOperantStr.Visible = false;

					YtDataTypeData dtSpeData = GetSpecType(sDataType);

					if (dtSpeData.sName != "")
					{
						List<YtVariantData> lData = dtSpeData.ltMemberList;

						cbSelVal.Items.Clear();
						// An enum with no members leaves the combo box empty with nothing
						// selected.
						if (lData.Count > 0)
						{
							foreach (YtVariantData data in  lData)
							{
								cbSelVal.Items.Add(data.sName);
							} // end lData.GetEnumerator()

							cbSelVal.SelectedIndex = 0;
						}
					} // end sName != ""
				}
				else
				{
					// Types that are neither basic nor enum, such as a struct, have no constant
					// form, so the dialog is locked to variables; rdConst is disabled here because
					// Load's own check has already run.
					m_bVarOnly = true;
					rdConst.Enabled = false;
				}
			}
		} // end SetConstPageByDataType()

		// 设置变量页面数据
		private void SetVarDataPageByDataType(string sDataType)
		{
			// Lists only variables whose declared type string equals sDataType; struct members are
			// not listed separately. Hashtable key order is not defined, so the list order is not
			// fixed.
			cbVarList.Items.Clear();
			foreach(string sKey in m_htWholeVarList.Keys)
			{
				YtVariantData varData = (YtVariantData)(m_htWholeVarList[sKey]);

				if (varData.sType == sDataType)
				{
					cbVarList.Items.Add(sKey);
				}
			} // end m_htWholeVarList.GetEnumerator() 
		} // end SetVarDataPageByDataType()

		// 算术操作数的变量，因为表达式节点不再区分左子树类型和右子树类型，后整数和小数混合运算设置
		private void SetArithOperantVarDataPage()
		{
			// Arithmetic operands with no known left type may be integer or float, so both kinds
			// are listed.
			cbVarList.Items.Clear();
			foreach(string sKey in m_htWholeVarList.Keys)
			{
				YtVariantData varData = (YtVariantData)(m_htWholeVarList[sKey]);

				if (varData.sType == Constants.YT_STR_BASE_TYPE_INT || varData.sType == Constants.YT_STR_BASE_TYPE_FLOAT)
				{
					cbVarList.Items.Add(sKey);
				}
			} // end m_htWholeVarList.GetEnumerator() 
		} // end SetArithOperantVarDataPage()

		// 算术操作数的常量，因为表达式节点不再区分左子树类型和右子树类型，后整数和小数混合运算设置
		private void SetArithOperantConstPage()
		{
			// Check states are left as Load set them: rbInteger was checked there, so the page
			// opens on integer input with decimal also allowed.
			rbInteger.Enabled = true;
			rbDecimal.Enabled = true;
			lblInputData.Visible = true;
			txConstOperantStr.Visible = true;

			rbChar.Enabled = false;
			rbEnum.Enabled = false;
			rbString.Enabled = false;
			rbLogic.Enabled = false;

			lblSelVal.Visible = false;
			cbSelVal.Visible = false;
		} // end SetArithOperantConstPage()

		/// <summary>
		/// For a cast: lists variables whose type differs from sDataType and is integer, decimal,
		/// logic or an enum; char, string and struct variables are left out.
		/// </summary>
		private void SetVarDataPageByExceptDataType(string sDataType)
		{
			YtVariantData varData;
			string sOperandType;
			bool bEnumType = false;;

			cbVarList.Items.Clear();
			foreach(string sKey in m_htWholeVarList.Keys)
			{
				varData = (YtVariantData)(m_htWholeVarList[sKey]);

				// 类型不能与当前的相同，而且只能是基础类型
				sOperandType = varData.sType;
				if (varData.sType != sDataType)
				{
					if (sOperandType.Equals("整数") || sOperandType.Equals("小数") || sOperandType.Equals("逻辑"))
					{
						cbVarList.Items.Add(sKey);
					}
					else
					{
						bEnumType = TypeOper.IfEnumType(sOperandType);

						if (bEnumType)
						{
							cbVarList.Items.Add(sKey);
						}
					}
				}
			} // end m_htWholeVarList.GetEnumerator() 

		} // end SetVarDataPageByExceptDataType()

		/// <summary>
		/// Exclusion form of SetConstPageByDataType: the radio for sDataType is disabled and
		/// unchecked and other kinds are enabled. Only logic, char and float are named; every other
		/// type goes to the enum test, and a type that fails it locks the dialog to variables.
		/// </summary>
		private void SetConstPageByExceptDataType(string sDataType)
		{
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_LOGIC))
			{
				rbLogic.Enabled = false;
				rbLogic.Checked = false;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
				cbSelVal.Items.Clear();
				cbSelVal.Items.Add("真");
				cbSelVal.Items.Add("假");
				cbSelVal.SelectedIndex = 0;

				rbInteger.Enabled = true;
				rbDecimal.Enabled = true;
				rbChar.Enabled = true;
				rbEnum.Enabled = true;
				rbString.Enabled = false;
				lblInputData.Visible = false;
				txConstOperantStr.Visible = true;
			} // end if "逻辑"
			else
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_CHAR))
			{
				rbChar.Enabled = false;
				rbChar.Checked = false;

				lblInputData.Visible = true;
				txConstOperantStr.Visible = true;

				rbInteger.Enabled = true;
				rbEnum.Enabled = true;
				rbString.Enabled = false;
				rbDecimal.Enabled = true;
				rbLogic.Enabled = true;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
			}
			else
			if (sDataType.Equals(Constants.YT_STR_BASE_TYPE_FLOAT))
			{
				rbDecimal.Enabled = false;
				rbDecimal.Checked = false;

				lblInputData.Visible = true;
				txConstOperantStr.Visible = true;

				rbInteger.Enabled = true;
				rbChar.Enabled = true;
				rbEnum.Enabled = true;
				rbString.Enabled = false;
				rbLogic.Enabled = true;

				lblSelVal.Visible = false;
				cbSelVal.Visible = false;
			}
			else // 枚举类型
			{
				bool bEnumType = TypeOper.IfEnumType(sDataType);

				if (bEnumType)
				{
					rbEnum.Enabled = true;
					rbEnum.Checked = true;

					rbLogic.Enabled = true;
					rbInteger.Enabled = true;
					rbDecimal.Enabled = true;
					rbChar.Enabled = true;

					lblSelVal.Visible = true;
					cbSelVal.Visible = true;

					lblInputData.Visible = false;
					txConstOperantStr.Visible = false;
				}
				else
				{
					m_bVarOnly = true;
					rdConst.Enabled = false;
				}
			}
		} // end SetConstPageByExceptDataType()

		/// <summary>
		/// Sets up both tabs from the parent operator and left operand type, testing in this order:
		/// arithmetic, logic, assignment, cast, bit, array element, then anything else. Each branch
		/// either restricts variables and constant kinds to a required type or lists every
		/// variable, sometimes forbidding constants.
		/// </summary>
		private void OperantForm_Load(object sender, System.EventArgs e)
		{
			bool bArith = false;
			bool bLogic = false;
			bool bBit = false;
			// Start on the variable page with integer as the default constant kind; the page setup
			// calls below may change the check.
			rdVariant.Checked = true;
			rbInteger.Checked = true;

			txOperandStr.Focus();
			// This check runs before the operator branches, so branches that later set m_bVarOnly
			// disable rdConst themselves or rely on the tab handler to refuse the constant page.
			if (m_ntNodeType == Constants.NodeTag.PROCESS || m_bVarOnly)
			{
				rdConst.Enabled = false;
			}

			bArith = pledit.ExpUtil.DataUtil.IfArithOperator(m_emFatherOperator);
			if (bArith)
			{
				// 设置符合左子树类型的变量
				if (m_sLeftOperantDataType != "")
				{
					// With a known left type, the right operand must have that same type.
					SetVarDataPageByDataType(m_sLeftOperantDataType);
				}
				else // m_sLeftOperantDataType = ""
				{
					// 算术操作数因为不区分左子树类型和右子树类型，后整数和小数混合运算设置
					SetArithOperantVarDataPage();
				} // end m_sLeftOperantDataType == ""
				
				// 设置符合左子树类型的常量
				if (m_sLeftOperantDataType != "")
				{
					SetConstPageByDataType(m_sLeftOperantDataType);
				}
				else // m_sLeftOperantDataType = ""
				{
					// 算术操作数因为不区分左子树类型和右子树类型，后整数和小数混合运算设置
					SetArithOperantConstPage();
				}
			} // end bArith
			else
			{
				bLogic = pledit.ExpUtil.DataUtil.IfLogicOperator(m_emFatherOperator);
				if (bLogic)
				{
					// 设置逻辑型变量
					SetVarDataPageByDataType(Constants.YT_STR_BASE_TYPE_LOGIC);
					// 设置逻辑型常量
					SetConstPageByDataType(Constants.YT_STR_BASE_TYPE_LOGIC);
				} // end bLogic
				else
				{
					if (m_emFatherOperator == Constants.YtFuHaoType.YT_ASSIGN_OPERATOR)
					{
						if (m_sLeftOperantDataType != "")
						{
							// 设置赋值运算符左子数据类型的变量
							SetVarDataPageByDataType(m_sLeftOperantDataType);
							// 设置赋值运算符左子数据类型的常量
							SetConstPageByDataType(m_sLeftOperantDataType);
						}
						else // m_sLeftOperantDataType = ""
						{
							// Without a left type the assignment target is open, so every variable
							// is offered and constants are forbidden.
							foreach(string sKey in m_htWholeVarList.Keys)
							{
								cbVarList.Items.Add(sKey);
							} // end m_lVarList.GetEnumerator()

							rdConst.Enabled = false;
							m_bVarOnly = true;
						} // end m_sLeftOperantDataType == ""
					}
					else
					{
						// 设置转换运算符左子数据类型的变量
						if (m_emFatherOperator == Constants.YtFuHaoType.YT_CAST_OPERATOR)
						{
							// 强制类型转换的左侧，只能为基础类型，而且不能与被转换对象相同
							SetVarDataPageByExceptDataType(m_sLeftOperantDataType);
							// The cast target is always a variable; rdConst may stay enabled, but
							// tabOperand_SelectIndexChanged refuses the constant tab once
							// m_bVarOnly is set.
							m_bVarOnly = true;
						}
						else
						{
							// Bit operators take integer operands only.
							bBit = pledit.ExpUtil.DataUtil.IfBitOperator(m_emFatherOperator);
							if (bBit)
							{
								// 设置位运算相关操作数
								SetVarDataPageByDataType(Constants.YT_STR_BASE_TYPE_INT);
								SetConstPageByDataType(Constants.YT_STR_BASE_TYPE_INT);
							}
							else
							{
								if (m_emFatherOperator == Constants.YtFuHaoType.YT_ELEM_OPERATOR)
								{
									// 设置数组地址操作运算符左子数据类型的变量
									if (m_sLeftOperantDataType != "")
									{
										// An array index must be an integer whatever the array's
										// element type.
										SetVarDataPageByDataType(Constants.YT_STR_BASE_TYPE_INT);
										SetConstPageByDataType(Constants.YT_STR_BASE_TYPE_INT);
									}
									else // m_sLeftOperantDataType = ""
									{
										foreach(string sKey in m_htWholeVarList.Keys)
										{
											cbVarList.Items.Add(sKey);

										} // end m_lVarList.GetEnumerator()

										rdConst.Enabled = false;
										m_bVarOnly = true;
									} // end m_sLeftOperantDataType == ""
								}
								else
								{
									if (m_sLeftOperantDataType != "")
									{
										SetVarDataPageByDataType(m_sLeftOperantDataType);
										SetConstPageByDataType(m_sLeftOperantDataType);
									}
									else // m_sLeftOperantDataType = ""
									{
										// 接入节点，例如whi节点，init节点等等
										foreach(string sKey in m_htWholeVarList.Keys)
										{
											cbVarList.Items.Add(sKey);

										} // end m_lVarList.GetEnumerator()
									} // end m_sLeftOperantDataType == ""
								}
							}
						}
					}
				}
			}
		} // end OperantForm_Load() 

		/// <summary>
		/// True only when a self-defined type named sType exists and its nStyle is 0; another style
		/// or an unknown name gives false. The first type with that name decides.
		/// </summary>
		private bool IfCompositeType(string sType)
		{
			bool bIfIt = false;

			List<YtDataTypeData> lstData = ProjectInfo.Instance.m_lSelfDefTypeList;
			foreach (YtDataTypeData data in  lstData)
			{
				if (data.sName == sType)
				{
					if (data.nStyle != 0) // 0: STRUCT
					{
						break;
					}
					else
					{
						bIfIt = true;

						break;
					}
					
				} // enf if
			} // end lstData.GetEnumerator()

			return bIfIt;
		} // end IfCompositeType()

		/// <summary>
		/// Fills the operand text from the chosen variable. A struct variable opens
		/// CompOperandSelForm modally with the variable and its type so a member path can be
		/// chosen; the text changes only when that dialog is confirmed, so cancelling keeps the
		/// previous text.
		/// </summary>
		private void cbVarList_SelIndexChanged(object sender, System.EventArgs e)
		{
			int iSelIndex = cbVarList.SelectedIndex;
			string sVarName;
			bool bIfWholeVar = false;
			string sDataType;

			sVarName = Convert.ToString(cbVarList.Items[iSelIndex]);

			sDataType = GetOperantDataTypeByName(sVarName);
			bIfWholeVar = IfCompositeType(sDataType);
			if (bIfWholeVar)
			{
                CompOperandSelForm compForm = new CompOperandSelForm();
				compForm.m_sOperandStr = cbVarList.Text;
				compForm.m_sOperandDataType = sDataType;
				compForm.ShowDialog();
				if (compForm.m_bConfirm)
				{
					txOperandStr.Text = compForm.m_sOperandStr;
				} // end if compForm.
			}
			else
			{
				// txOperandStr is disabled in the designer, so the user cannot type into it; these
				// assignments are how the variable operand text gets set.
				txOperandStr.Text = sVarName;
			}
		} // end cbVarList_SelIndexChanged()

		/// <summary>
		/// Accepts the operand and closes, or shows a message and keeps the dialog open; m_bConfirm
		/// is set only on the paths that close.
		/// </summary>
		private void btnConfirm_Click(object sender, System.EventArgs e)
		{
			int count;
			string sStrVal;
			double dIndex;

			// 可变数据
			if (rdVariant.Checked)
			{
				sStrVal = txOperandStr.Text;
				count = sStrVal.Length;

				// The variable operand comes from txOperandStr, which stays empty until a variable
				// is picked.
				if (count>0)
				{
					m_sOperantStr = sStrVal;
					m_bConfirm = true;
					m_otOperantType = Constants.YtOperantType.YT_VAR_OPERANT;

					Close();
				}
				else
				{
					MessageBox.Show("还未选择变量！");
				}
			}
			else // 常量数据
			{
				// IfValidConst shows its own message on failure, so the else branch only returns
				// focus to the text box.
				bool bIfValid = IfValidConst();

				if (bIfValid)
				{
					// 逻辑型选择ComboBox
					if (rbLogic.Checked)
					{
						m_sOperantStr = cbSelVal.Text;
						m_otOperantType = Constants.YtOperantType.YT_CONST_BOOL_OPERANT;
					}
					else
					{
						// 枚举型选择ComboBox
						if (rbEnum.Checked)
						{
							// With a known left type the enum member is qualified by it, for
							// example type Color and choice Red give "Color.Red"; otherwise the
							// bare member name is used.
							count = m_sLeftOperantDataType.Length;

							if (count > 0)
							{
								m_sOperantStr = m_sLeftOperantDataType + "." + cbSelVal.Text;
							}
							else
							{
								m_sOperantStr = cbSelVal.Text;
							}
							
							m_otOperantType = Constants.YtOperantType.YT_CONST_ENUM_OPERANT;
						}
						else
						{
							// 字符型
							if (rbChar.Checked)
							{
								sStrVal = txConstOperantStr.Text;
								// The user types the character bare, so quotes are added here: a
								// becomes 'a'.
								m_sOperantStr = "'" + sStrVal + "'";
								m_otOperantType = Constants.YtOperantType.YT_CHAR_CONST_OPERANT;
							}
							else
							{
								// 字符串型
								if (rbString.Checked)
								{
									// A char plus a string concatenates, so typed text hello
									// becomes "hello" including its double quotes.
									m_sOperantStr = '"' + txConstOperantStr.Text + '"';
									m_otOperantType = Constants.YtOperantType.YT_CONST_STR_OPERANT;
								}
								else
								{
									// 整数型和小数型
									if (rbInteger.Checked)
									{
										m_otOperantType = Constants.YtOperantType.YT_INT_CONST_OPERANT;
									}
									else
									if (rbDecimal.Checked)
									{
										m_otOperantType = Constants.YtOperantType.YT_FLOAT_CONST_OPERANT;
									}

									// Integer and decimal constants are kept exactly as typed.
									m_sOperantStr = txConstOperantStr.Text;
								} // end else 
							} // end else 
						} // end else
					} // end else

					// 关于表达式类
					if (m_sOperantStr == "0" && m_emFatherOperator == Constants.YtFuHaoType.YT_DIV_OPERATOR &&
						m_sLeftOperantDataType != "") // 运算数可能是单一操作数(m_sLeftOperantDataType = "")
					{
						// The test compares text, so it matches only the string "0" itself;
						// returning keeps the dialog open with m_bConfirm still false.
						MessageBox.Show("除数不允许为0！");

						return;
					}

					// Validation has already passed by this point; the sign is read from the
					// parsed value, which has no 16-bit range limit.
					if (m_emFatherOperator == Constants.YtFuHaoType.YT_ELEM_OPERATOR &&
						m_sLeftOperantDataType != "" && m_otOperantType == Constants.YtOperantType.YT_INT_CONST_OPERANT &&
						double.TryParse(m_sOperantStr, out dIndex) && dIndex < 0)
					{
						// For example index text "-3" parses to -3.0 and is rejected, keeping the
						// dialog open.
						MessageBox.Show("数组索引不允许为负数！");

						return;
					}

					m_bConfirm = true;
					Close();
				}
				else
				{
					txConstOperantStr.Focus();
				}
			} // end m_rdConst.Checked
		} // end btnConfirm_Click()

		/// <summary>
		/// Keeps the tab page in step with the radio button; changing SelectedIndex raises
		/// tabOperand_SelectIndexChanged, which applies the m_bVarOnly rule.
		/// </summary>
		private void rdVariant_Clicked(object sender, System.EventArgs e)
		{
			tabOperand.SelectedIndex = 0;
		} // end rdVariant_Clicked()

		/// <summary>
		/// Selecting page 1 goes through tabOperand_SelectIndexChanged, which may refuse it and
		/// switch back.
		/// </summary>
		private void rdConst_Clicked(object sender, System.EventArgs e)
		{
			tabOperand.SelectedIndex = 1;
		} // end rdConst_Clicked()

		/// <summary>
		/// Keeps the radio buttons in step with the tab page. When constants are forbidden it shows
		/// m_sVarOnlyStr and switches back to page 0, which raises this handler again and checks
		/// rdVariant.
		/// </summary>
		private void tabOperand_SelectIndexChanged(object sender, System.EventArgs e)
		{
			if (tabOperand.SelectedIndex == 0)
			{
				rdVariant.Checked = true;
				txOperandStr.Focus();
			}
			else
			{
				if (m_bVarOnly)
				{
					MessageBox.Show(m_sVarOnlyStr);
					tabOperand.SelectedIndex = 0;
				}
				else
				{
					rdConst.Checked = true;
					txConstOperantStr.Focus();
				}
			}
		} // end tabOperand_SelectIndexChanged()

		// 全部是数字字符，且不含小数点
		private bool IfAllDightStr(string sInfo)
		{
			// Returns true when every character is an ASCII digit 0 to 9 and there is no dot; a
			// sign such as '-' fails, and an empty string passes because the loop never runs.
			bool bIfValid = true;
			char cDight = '1';
			int iLen;
			int iDotPos = -1;

			iDotPos = sInfo.IndexOf('.');
			if (iDotPos >= 0)
			{
				bIfValid = false;
			}
			else
			{
				iLen = sInfo.Length;

				for (int i=0; i<iLen; ++i)
				{
					cDight = sInfo[i];

					if (cDight < '0' || cDight > '9')
					{
						bIfValid = false;
					}
				} // end for
			}

			return bIfValid;
		} // end IfAllDightStr()

		private bool IfValidDecimal(string sInfo)
		{
			bool bYes = false;
			int iPos = -1;
			int iLen = sInfo.Length;
			bool bRet = true;
			string sFront = "";
			string sRear = "";
			string sAll = "";
			string sExp = "";
			double dValue = 0.0;

			iPos = sRear.IndexOf('E');
			if (iPos > 0)
			{
				sExp = sInfo.Substring(iPos + 1, iLen - iPos - 1);
				sAll = sInfo.Substring(0, iPos);

				iPos = sAll.IndexOf('.');
				if (iPos > 0)
				{
					sFront = sAll.Substring(0, iPos);
					sRear = sAll.Substring(iPos + 1, iLen - iPos - 1);

					bRet = IfAllDightStr(sFront);
					if (bRet)
					{
						bRet = IfAllDightStr(sRear);
						if (bRet)
						{
							iLen = sExp.Length;
							if (iLen > 0)
							{
								if (sExp[0] == '-')
								{
									sExp = sExp.Substring(1, iLen - 1);
								}
								bRet = IfAllDightStr(sExp);
								if (bRet)
								{
									dValue = Convert.ToDouble(sInfo); 

									if (dValue > 0 && dValue < 1) 
									{								
										bYes = true;
									}
								}
							} // end sRear != ""
							else
							{
								bYes = false;
							}
						} // end if bRet(2)
						else
						{
							bYes = false;
						}
					} // en if bRet(1)
					else
					{
						bYes = false;
					}
				} 
				else
				{
					bRet = IfAllDightStr(sAll);
					if (bRet)
					{
						iLen = sExp.Length;
						if (iLen > 0)
						{
							if (sExp[0] == '-')
							{
								sExp = sExp.Substring(1, iLen - 1);
							}
							bRet = IfAllDightStr(sExp);
							if (bRet)
							{
								dValue = Convert.ToDouble(sInfo); 

								if (dValue > 0 && dValue < 1) 
								{								
									bYes = true;
								}
							}
						} // end sRear != ""
						else
						{
							bYes = false;
						}
					} // en if bRet(1)
				}// end else
			}
			else
			{
				// Without an exponent the text needs a dot after at least one character with
				// digits on both sides: "3.14" splits into "3" and "14" and passes, ".5" fails
				// because the dot is at 0, "7" fails for lacking a dot, and "3." passes because an
				// empty fraction counts as digits.
				iPos = sInfo.IndexOf('.');
				if (iPos > 0)
				{
					sFront = sInfo.Substring(0, iPos);
					sRear = sInfo.Substring(iPos + 1, iLen - iPos - 1);

					bRet = IfAllDightStr(sFront);
					if (bRet)
					{
						bRet = IfAllDightStr(sRear);
						if (bRet)
						{
							bYes = true;
						}
					} // end if bRet(1)
				} // end if iPos > 0
				else
				{
					bYes = false;
				}
			} // end else

			return bYes;
		} // end IfValidDecimal()

		// 操作数必须是变量或常量 如果是常量，则判断常量数据的合法性
		private bool IfValidConst()
		{
			// Validates the typed constant for the checked kind and shows a message naming the bad
			// text when it fails. Logic and enum values come from cbSelVal and skip every check
			// here; a string constant only has to be non-empty.
			bool bIfValid = true;
			int iLen;

			string sStr = txConstOperantStr.Text;

			// 枚举的时候，允许重载，而且有匹配过程。已经不再对应特定的ComboBox里的项。
			if ((!rbLogic.Checked) && (!rbEnum.Checked))
			{
				iLen = sStr.Length;
				if (iLen == 0)
				{
					MessageBox.Show("常量不能为空！");
					bIfValid = false;
				}
				else
				{
					string sInfo;

					if (rbInteger.Checked)
					{
						bIfValid = pledit.ExpUtil.DataUtil.IfValidIntegerStr(sStr);

						if (!bIfValid)
						{
							sInfo = sStr + "不是合规的整数！";
							MessageBox.Show(sInfo);
						}
					} // end rbInteger
					else
					{
						if (rbDecimal.Checked)
						{
							bIfValid = pledit.ExpUtil.DataUtil.IfValidDecimal(sStr);
							if (!bIfValid)
							{
								sInfo = sStr + "不是合规的小数！";
								MessageBox.Show(sInfo);
								bIfValid = false;
							}
						} // end rdDecimal
						else
						{
							if (rbChar.Checked)
							{
								bIfValid = pledit.ExpUtil.DataUtil.IfValidChar(sStr);
								if (!bIfValid)
								{
									sInfo = sStr + "不是合规的字符！";
									MessageBox.Show(sInfo);
								}
							}
						}
					}
				} // end 
			}

			return bIfValid;
		} // end IfValidConst()

		/// <summary>
		/// Switches the constant page to typed input and sets the hint that the character is
		/// entered bare; btnConfirm_Click adds the single quotes.
		/// </summary>
		private void rbChar_Clicked(object sender, System.EventArgs e)
		{
			txConstOperantStr.Focus();
			lbNote.Text = "提示：直接输入字符，无需单引号包围。";

			lblSelVal.Visible = false;
			cbSelVal.Visible = false;
			lblInputData.Visible = true;
			txConstOperantStr.Visible = true;
		} // end if rbChar_Clicked()

		/// <summary>
		/// Same as the char case for strings; btnConfirm_Click adds the double quotes.
		/// </summary>
		private void rbString_Clicked(object sender, System.EventArgs e)
		{
			txConstOperantStr.Focus();
			lbNote.Text = "提示：直接输入字符串，无需双引号包围。";

			lblSelVal.Visible = false;
			cbSelVal.Visible = false;
			lblInputData.Visible = true;
			txConstOperantStr.Visible = true;
		} // end rbString_Clicked()

		/// <summary>
		/// Integer input needs no hint, so the hint label is hidden.
		/// </summary>
		private void rbInteger_Clicked(object sender, System.EventArgs e)
		{
			txConstOperantStr.Focus();
			lbNote.Visible = false;

			lblSelVal.Visible = false;
			cbSelVal.Visible = false;
			lblInputData.Visible = true;
			txConstOperantStr.Visible = true;
		} // end rbInteger_Clicked()

		/// <summary>
		/// Decimal input likewise hides the hint and shows the text box.
		/// </summary>
		private void rbDecimal_clicked(object sender, System.EventArgs e)
		{
			txConstOperantStr.Focus();
			lbNote.Visible = false;

			lblSelVal.Visible = false;
			cbSelVal.Visible = false;
			lblInputData.Visible = true;
			txConstOperantStr.Visible = true;
		} // end rbDecimal_clicked()

		private void cbEnum_clicked(object sender, System.EventArgs e)
		{
		} // end cbEnum_clicked()

		/// <summary>
		/// Switches to choosing between 真 and 假 and reloads both entries, so each click resets the
		/// choice to the first one.
		/// </summary>
		private void cbLogic_clicked(object sender, System.EventArgs e)
		{
			lblSelVal.Visible = true;
			cbSelVal.Visible = true;
			lblInputData.Visible = false;
			txConstOperantStr.Visible = false;

			// cbSelVal初始时要设置
			cbSelVal.Items.Clear();
			cbSelVal.Items.Add("真");
			cbSelVal.Items.Add("假");
			cbSelVal.SelectedIndex = 0;
		} // end cbLogic_clicked()

		/**
		* Clean up any resources being used.
		*/
		protected override void Dispose( bool disposing )
		{
			// Releases the designer component container when disposing managed resources, then
			// lets the base form release its controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		} // end Dispose()

		/// <summary>
		/// Designer-built layout. txOperandStr starts disabled so the user cannot type a variable
		/// path; rbEnum and rbString start disabled and cbSelVal hidden until the page setup
		/// methods enable them; all the click and change handlers above are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.rdVariant = new System.Windows.Forms.RadioButton();
			this.rdConst = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.tabOperand = new System.Windows.Forms.TabControl();
			this.tabVarPage = new System.Windows.Forms.TabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.cbVarList = new System.Windows.Forms.ComboBox();
			this.txOperandStr = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tabConstPage = new System.Windows.Forms.TabPage();
			this.cbSelVal = new System.Windows.Forms.ComboBox();
			this.lblSelVal = new System.Windows.Forms.Label();
			this.lbNote = new System.Windows.Forms.Label();
			this.txConstOperantStr = new System.Windows.Forms.TextBox();
			this.lblInputData = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbEnum = new System.Windows.Forms.RadioButton();
			this.rbLogic = new System.Windows.Forms.RadioButton();
			this.rbDecimal = new System.Windows.Forms.RadioButton();
			this.rbChar = new System.Windows.Forms.RadioButton();
			this.rbString = new System.Windows.Forms.RadioButton();
			this.rbInteger = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnConfirm = new System.Windows.Forms.Button();
			this.tabOperand.SuspendLayout();
			this.tabVarPage.SuspendLayout();
			this.tabConstPage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdVariant
			// 
			this.rdVariant.AutoSize = true;
			this.rdVariant.Checked = true;
			this.rdVariant.Location = new System.Drawing.Point(53, 20);
			this.rdVariant.Name = "rdVariant";
			this.rdVariant.Size = new System.Drawing.Size(71, 16);
			this.rdVariant.TabIndex = 0;
			this.rdVariant.TabStop = true;
			this.rdVariant.Text = "可变数据";
			this.rdVariant.UseVisualStyleBackColor = true;
			this.rdVariant.Click += new System.EventHandler(this.rdVariant_Clicked);
			// 
			// rdConst
			// 
			this.rdConst.AutoSize = true;
			this.rdConst.Location = new System.Drawing.Point(172, 21);
			this.rdConst.Name = "rdConst";
			this.rdConst.Size = new System.Drawing.Size(71, 16);
			this.rdConst.TabIndex = 1;
			this.rdConst.Text = "常量数据";
			this.rdConst.UseVisualStyleBackColor = true;
			this.rdConst.Click += new System.EventHandler(this.rdConst_Clicked);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(29, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(77, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "操作数类型：";
			// 
			// tabOperand
			// 
			this.tabOperand.Controls.Add(this.tabVarPage);
			this.tabOperand.Controls.Add(this.tabConstPage);
			this.tabOperand.Location = new System.Drawing.Point(22, 65);
			this.tabOperand.Name = "tabOperand";
			this.tabOperand.SelectedIndex = 0;
			this.tabOperand.Size = new System.Drawing.Size(387, 292);
			this.tabOperand.TabIndex = 3;
			this.tabOperand.SelectedIndexChanged += new System.EventHandler(this.tabOperand_SelectIndexChanged);
			// 
			// tabVarPage
			// 
			this.tabVarPage.Controls.Add(this.label5);
			this.tabVarPage.Controls.Add(this.cbVarList);
			this.tabVarPage.Controls.Add(this.txOperandStr);
			this.tabVarPage.Controls.Add(this.label4);
			this.tabVarPage.Location = new System.Drawing.Point(4, 22);
			this.tabVarPage.Name = "tabVarPage";
			this.tabVarPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabVarPage.Size = new System.Drawing.Size(379, 266);
			this.tabVarPage.TabIndex = 0;
			this.tabVarPage.Text = "可变数据";
			this.tabVarPage.UseVisualStyleBackColor = true;
			this.tabVarPage.Click += new System.EventHandler(this.tabVarPage_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(9, 29);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(89, 12);
			this.label5.TabIndex = 7;
			this.label5.Text = "选择基础数据：";
			// 
			// cbVarList
			// 
			this.cbVarList.FormattingEnabled = true;
			this.cbVarList.Location = new System.Drawing.Point(104, 26);
			this.cbVarList.Name = "cbVarList";
			this.cbVarList.Size = new System.Drawing.Size(236, 20);
			this.cbVarList.TabIndex = 6;
			this.cbVarList.SelectedIndexChanged += new System.EventHandler(this.cbVarList_SelIndexChanged);
			// 
			// txOperandStr
			// 
			this.txOperandStr.Enabled = false;
			this.txOperandStr.Location = new System.Drawing.Point(104, 113);
			this.txOperandStr.Name = "txOperandStr";
			this.txOperandStr.Size = new System.Drawing.Size(236, 21);
			this.txOperandStr.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(46, 115);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 12);
			this.label4.TabIndex = 3;
			this.label4.Text = "操作数：";
			// 
			// tabConstPage
			// 
			this.tabConstPage.Controls.Add(this.cbSelVal);
			this.tabConstPage.Controls.Add(this.lblSelVal);
			this.tabConstPage.Controls.Add(this.lbNote);
			this.tabConstPage.Controls.Add(this.txConstOperantStr);
			this.tabConstPage.Controls.Add(this.lblInputData);
			this.tabConstPage.Controls.Add(this.label2);
			this.tabConstPage.Controls.Add(this.groupBox2);
			this.tabConstPage.Location = new System.Drawing.Point(4, 22);
			this.tabConstPage.Name = "tabConstPage";
			this.tabConstPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabConstPage.Size = new System.Drawing.Size(379, 266);
			this.tabConstPage.TabIndex = 1;
			this.tabConstPage.Text = "常量数据";
			this.tabConstPage.UseVisualStyleBackColor = true;
			// 
			// cbSelVal
			// 
			this.cbSelVal.FormattingEnabled = true;
			this.cbSelVal.Location = new System.Drawing.Point(83, 113);
			this.cbSelVal.Name = "cbSelVal";
			this.cbSelVal.Size = new System.Drawing.Size(121, 20);
			this.cbSelVal.TabIndex = 6;
			this.cbSelVal.Visible = false;
			// 
			// lblSelVal
			// 
			this.lblSelVal.AutoSize = true;
			this.lblSelVal.Location = new System.Drawing.Point(39, 117);
			this.lblSelVal.Name = "lblSelVal";
			this.lblSelVal.Size = new System.Drawing.Size(41, 12);
			this.lblSelVal.TabIndex = 5;
			this.lblSelVal.Text = "数据：";
			this.lblSelVal.Visible = false;
			// 
			// lbNote
			// 
			this.lbNote.AutoSize = true;
			this.lbNote.Location = new System.Drawing.Point(81, 208);
			this.lbNote.Name = "lbNote";
			this.lbNote.Size = new System.Drawing.Size(41, 12);
			this.lbNote.TabIndex = 4;
			this.lbNote.Text = "提示：";
			this.lbNote.Visible = false;
			// 
			// txConstOperantStr
			// 
			this.txConstOperantStr.Location = new System.Drawing.Point(83, 142);
			this.txConstOperantStr.Multiline = true;
			this.txConstOperantStr.Name = "txConstOperantStr";
			this.txConstOperantStr.Size = new System.Drawing.Size(265, 63);
			this.txConstOperantStr.TabIndex = 3;
			// 
			// lblInputData
			// 
			this.lblInputData.AutoSize = true;
			this.lblInputData.Location = new System.Drawing.Point(39, 145);
			this.lblInputData.Name = "lblInputData";
			this.lblInputData.Size = new System.Drawing.Size(41, 12);
			this.lblInputData.TabIndex = 2;
			this.lblInputData.Text = "数据：";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 18);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "常量类型：";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rbEnum);
			this.groupBox2.Controls.Add(this.rbLogic);
			this.groupBox2.Controls.Add(this.rbDecimal);
			this.groupBox2.Controls.Add(this.rbChar);
			this.groupBox2.Controls.Add(this.rbString);
			this.groupBox2.Controls.Add(this.rbInteger);
			this.groupBox2.Location = new System.Drawing.Point(83, 9);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(265, 72);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// rbEnum
			// 
			this.rbEnum.AutoSize = true;
			this.rbEnum.Enabled = false;
			this.rbEnum.Location = new System.Drawing.Point(196, 42);
			this.rbEnum.Name = "rbEnum";
			this.rbEnum.Size = new System.Drawing.Size(47, 16);
			this.rbEnum.TabIndex = 5;
			this.rbEnum.TabStop = true;
			this.rbEnum.Text = "选项";
			this.rbEnum.UseVisualStyleBackColor = true;
			this.rbEnum.Click += new System.EventHandler(this.cbEnum_clicked);
			// 
			// rbLogic
			// 
			this.rbLogic.AutoSize = true;
			this.rbLogic.Location = new System.Drawing.Point(30, 42);
			this.rbLogic.Name = "rbLogic";
			this.rbLogic.Size = new System.Drawing.Size(59, 16);
			this.rbLogic.TabIndex = 4;
			this.rbLogic.TabStop = true;
			this.rbLogic.Text = "逻辑值";
			this.rbLogic.UseVisualStyleBackColor = true;
			this.rbLogic.Click += new System.EventHandler(this.cbLogic_clicked);
			// 
			// rbDecimal
			// 
			this.rbDecimal.AutoSize = true;
			this.rbDecimal.Location = new System.Drawing.Point(116, 19);
			this.rbDecimal.Name = "rbDecimal";
			this.rbDecimal.Size = new System.Drawing.Size(47, 16);
			this.rbDecimal.TabIndex = 3;
			this.rbDecimal.TabStop = true;
			this.rbDecimal.Text = "小数";
			this.rbDecimal.UseVisualStyleBackColor = true;
			this.rbDecimal.Click += new System.EventHandler(this.rbDecimal_clicked);
			// 
			// rbChar
			// 
			this.rbChar.AutoSize = true;
			this.rbChar.Location = new System.Drawing.Point(196, 20);
			this.rbChar.Name = "rbChar";
			this.rbChar.Size = new System.Drawing.Size(47, 16);
			this.rbChar.TabIndex = 2;
			this.rbChar.TabStop = true;
			this.rbChar.Text = "字符";
			this.rbChar.UseVisualStyleBackColor = true;
			this.rbChar.Click += new System.EventHandler(this.rbChar_Clicked);
			// 
			// rbString
			// 
			this.rbString.AutoSize = true;
			this.rbString.Enabled = false;
			this.rbString.Location = new System.Drawing.Point(116, 42);
			this.rbString.Name = "rbString";
			this.rbString.Size = new System.Drawing.Size(59, 16);
			this.rbString.TabIndex = 1;
			this.rbString.TabStop = true;
			this.rbString.Text = "字符串";
			this.rbString.UseVisualStyleBackColor = true;
			this.rbString.Click += new System.EventHandler(this.rbString_Clicked);
			// 
			// rbInteger
			// 
			this.rbInteger.AutoSize = true;
			this.rbInteger.Location = new System.Drawing.Point(30, 19);
			this.rbInteger.Name = "rbInteger";
			this.rbInteger.Size = new System.Drawing.Size(47, 16);
			this.rbInteger.TabIndex = 0;
			this.rbInteger.TabStop = true;
			this.rbInteger.Text = "整数";
			this.rbInteger.UseVisualStyleBackColor = true;
			this.rbInteger.Click += new System.EventHandler(this.rbInteger_Clicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rdConst);
			this.groupBox1.Controls.Add(this.rdVariant);
			this.groupBox1.Location = new System.Drawing.Point(109, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(296, 46);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(333, 363);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnConfirm
			// 
			this.btnConfirm.Location = new System.Drawing.Point(252, 364);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(75, 23);
			this.btnConfirm.TabIndex = 13;
			this.btnConfirm.Text = "确定";
			this.btnConfirm.UseVisualStyleBackColor = true;
			this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
			// 
			// OperantForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(431, 394);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnConfirm);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.tabOperand);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OperantForm";
			this.Text = "操作数";
			this.Load += new System.EventHandler(this.OperantForm_Load);
			this.tabOperand.ResumeLayout(false);
			this.tabVarPage.ResumeLayout(false);
			this.tabVarPage.PerformLayout();
			this.tabConstPage.ResumeLayout(false);
			this.tabConstPage.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		} // end InitializeComponent()
	} // end class

} // end namespace
