/*
 * Records a node's editable attributes so that one edit can be undone and redone. The constructor
 * snapshots the node's property values into the fields. Each Undo reads the node's current values,
 * writes the snapshot back, and then keeps the values it just read as the new snapshot. Because of
 * this swap, Redo reuses Undo, and successive calls toggle the node between its two states.
 */
using System;
using Alrerel.Graph;
using pledit.CaseForm;

namespace pledit.Flow
{
	class MyTask : Alrerel.Graph.Task
	{
		/// <summary>
		/// The node whose Properties are snapshotted and rewritten; the task holds on to it for its
		/// whole life.
		/// </summary>
		private Node m_node = null;
		private string m_oldName = null;
		private string m_oldComment = null;
		private string m_sOldProbStr = null;
		private string m_sOldDormProbStr = null;
		private int m_nOldDistributeFun = 0;
		private string m_sOldLifeAverageStr = null;
		private string m_sOldLifeFangChaStr = null;
		private string m_sOldDormLifeAverageStr = null;
		private string m_sOldDormLifeFangChaStr = null;
		private string m_sOldLamdaStr = null;
		private string m_sOldDormLamdaStr = null;
		/// <summary>
		/// The three integer attributes stay at -1 when the node's property has no value, and that
		/// -1 is what Undo later writes back.
		/// </summary>
		private int m_nOldGateIndex = -1;
		private int m_nOldNodeType = -1;
		private int m_nOldEventType = -1;

		/// <summary>
		/// No parameterless construction from outside; a task always needs the node it snapshots.
		/// </summary>
		private MyTask()
		{
		}

		internal MyTask(Node node)
		{
			int len = 0;
			string val = "";
			// Marks this task as an attribute change.
			this.Code = Alrerel.Graph.Action.AttributeChange;
			m_node = node;
            m_oldName = Convert.ToString(node.Properties["Text"].Value);
			m_oldComment = Convert.ToString(node.Properties["Tooltip"].Value);

			//存储概率
			m_sOldProbStr = Convert.ToString(node.Properties["Prob"].Value);

			//存储休眠概率
			m_sOldDormProbStr = Convert.ToString(node.Properties["DormProb"].Value);

			//存储激活事件时间分布函数
			val = Convert.ToString(node.Properties["DistributeFun"].Value);
			// An empty or missing DistributeFun string is stored as 0 rather than parsed, since
			// Convert.ToInt16 would throw on an empty string.
			len = val.Length;
			if (len > 0)
			{
				m_nOldDistributeFun = Convert.ToInt16(val);
			}
			else
			{
				m_nOldDistributeFun = 0;
			}

			m_sOldLifeAverageStr = Convert.ToString(node.Properties["LifeAverage"].Value);
			m_sOldLifeFangChaStr = Convert.ToString(node.Properties["LifeFangCha"].Value);
			m_sOldDormLifeAverageStr = Convert.ToString(node.Properties["DormLifeAverage"].Value);
			m_sOldDormLifeFangChaStr = Convert.ToString(node.Properties["DormLifeFangCha"].Value);
			m_sOldLamdaStr = Convert.ToString(node.Properties["Lamda"].Value);
			m_sOldDormLamdaStr = Convert.ToString(node.Properties["DormLamda"].Value);

			//存储逻辑类型
			if (node.Properties["GateType"].Value != null)
			{
				m_nOldGateIndex = Convert.ToInt32(node.Properties["GateType"].Value);
			}

			//存储节点类型
			if (node.Properties["NodeType"].Value != null)
			{
				m_nOldNodeType = Convert.ToInt32(node.Properties["NodeType"].Value);
			}

			//存储事件类型
			if (node.Properties["EventType"].Value != null)
			{
				m_nOldEventType = Convert.ToInt32(node.Properties["EventType"].Value);
			}
		}

		/// <summary>
		/// Undo swaps the snapshot with the node's live values, so calling it again restores the
		/// edited state. For example, with Prob captured as "0.01" and edited to "0.02", Undo
		/// writes "0.01" and keeps "0.02", then Redo writes "0.02" and keeps "0.01".
		/// </summary>
		public override void Redo()
		{
			this.Undo();
		}

		public override void Undo()
		{
			// The current values are read before anything is overwritten, because they become the
			// snapshot for the next call.
			string sName = Convert.ToString(m_node.Properties["Text"].Value);
			string sComment = Convert.ToString(m_node.Properties["Tooltip"].Value);
			string sProbStr = "";
			string sDormProbStr = "";
			int gateIndex = -1;
			int nodeIndex = -1;
			int eventIndex = -1;
			int nDistributeFun = -1;
			string sLifeAverageStr = null;
			string sLifeFangChaStr = null;
			string sDormLifeAverageStr = null;
			string sDormLifeFangChaStr = null;
			string sLamdaStr = null;
			string sDormLamdaStr = null;

			if (m_node.Properties["Prob"].Value != null)
			{
				sProbStr = Convert.ToString(m_node.Properties["Prob"].Value);
			}
			if (m_node.Properties["GateType"].Value != null)
			{
				gateIndex = Convert.ToInt32(m_node.Properties["GateType"].Value);
			}
			if (m_node.Properties["NodeType"].Value != null)
			{
				nodeIndex = Convert.ToInt32(m_node.Properties["NodeType"].Value);
			}
			if (m_node.Properties["EventType"].Value != null)
			{
				eventIndex = Convert.ToInt32(m_node.Properties["EventType"].Value);
			}
			if (m_node.Properties["DormProb"].Value != null)
			{
				sDormProbStr = Convert.ToString(m_node.Properties["DormProb"].Value);
			}
			// Here an empty DistributeFun is remembered as -1 rather than the 0 the constructor
			// uses, so it comes back as "-1" on the next call.
			if (Convert.ToString(m_node.Properties["DistributeFun"].Value).Length > 0)
			{
				nDistributeFun = Convert.ToInt16(m_node.Properties["DistributeFun"].Value);
			}
			if (m_node.Properties["LifeAverage"].Value != null)
			{
				sLifeAverageStr = Convert.ToString(m_node.Properties["LifeAverage"].Value);
			}
			if (m_node.Properties["LifeFangCha"].Value != null)
			{
				sLifeFangChaStr = Convert.ToString(m_node.Properties["LifeFangCha"].Value);
			}
			if (m_node.Properties["DormLifeAverage"].Value != null)
			{
				sDormLifeAverageStr = Convert.ToString(m_node.Properties["DormLifeAverage"].Value);
			}
			if (m_node.Properties["DormLifeFangCha"].Value != null)
			{
				sDormLifeFangChaStr = Convert.ToString(m_node.Properties["DormLifeFangCha"].Value);
			}
			if (m_node.Properties["Lamda"].Value != null)
			{
				sLamdaStr = Convert.ToString(m_node.Properties["Lamda"].Value);
			}
			if (m_node.Properties["DormLamda"].Value != null)
			{
				sDormLamdaStr = Convert.ToString(m_node.Properties["DormLamda"].Value);
			}

			//undo
			m_node.Properties["Text"].Value = m_oldName;
			m_node.Properties["Tooltip"].Value = m_oldComment;
			
			m_node.Properties["Prob"].Value = m_sOldProbStr;
			// Integer fields are written back as strings, so a -1 default becomes the text "-1" on
			// the node.
			m_node.Properties["GateType"].Value = Convert.ToString(m_nOldGateIndex);
			m_node.Properties["NodeType"].Value = Convert.ToString(m_nOldNodeType);
			m_node.Properties["EventType"].Value = Convert.ToString(m_nOldEventType);
			m_node.Properties["DormProb"].Value = m_sOldDormProbStr;
			m_node.Properties["DistributeFun"].Value = Convert.ToString(m_nOldDistributeFun);
			m_node.Properties["LifeAverage"].Value = m_sOldLifeAverageStr;
			m_node.Properties["LifeFangCha"].Value = m_sOldLifeFangChaStr;
			m_node.Properties["DormLifeAverage"].Value = m_sOldDormLifeAverageStr;
			m_node.Properties["DormLifeFangCha"].Value = m_sOldDormLifeFangChaStr;
			m_node.Properties["Lamda"].Value = m_sOldLamdaStr;
			m_node.Properties["DormLamda"].Value = m_sOldDormLamdaStr;

			// Only after all writes does the freshly read state replace the snapshot, completing
			// the swap.
			m_oldName = sName;
			m_oldComment = sComment;
			
			m_sOldProbStr = sProbStr;
			m_nOldGateIndex = gateIndex;
			m_nOldNodeType = nodeIndex;
			m_nOldEventType = eventIndex;
			m_sOldDormProbStr = sDormProbStr;
			m_nOldDistributeFun = nDistributeFun;
			m_sOldLifeAverageStr = sLifeAverageStr;
			m_sOldLifeFangChaStr = sLifeFangChaStr;
			m_sOldDormLifeAverageStr = sDormLifeAverageStr;
			m_sOldDormLifeFangChaStr = sDormLifeFangChaStr;
			m_sOldLamdaStr = sLamdaStr;
			m_sOldDormLamdaStr = sDormLamdaStr;
		}
	}
}
