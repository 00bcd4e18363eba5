// Stand-in for UnityEngine.UI LayoutGroup and GridLayoutGroup (Unity UI): measures the layout input of a grid of fixed-size cells.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// LayoutGroup gathers the active RectTransform children; GridLayoutGroup turns the child count
    /// and constraint into minimum and preferred widths. The vertical pass and child placement do
    /// not exist here.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        Vector2 m_Min;
        Vector2 m_Preferred;

        /// <summary>The active children taking part in the layout, as of the last CalculateLayoutInputHorizontal.</summary>
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            foreach (Transform child in transform)
            {
                var rt = child as RectTransform;
                // Unity also leaves out children whose ILayoutIgnorer sets ignoreLayout; this stub
                // counts every active RectTransform child.
                if (rt != null && child.gameObject.activeInHierarchy) m_RectChildren.Add(rt);
            }
        }

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, int axis)
        {
            m_Min[axis] = totalMin;
            m_Preferred[axis] = totalPreferred;
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        [SerializeField] Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] int m_ConstraintCount = 2;

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            int minColumns, preferredColumns;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minColumns = preferredColumns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                minColumns = preferredColumns = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            }
            else
            {
                minColumns = 1;
                preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));
            }
            // Unity adds padding.horizontal to both widths and passes a flexible width of -1; this
            // stub has no padding. Two columns of 100 with spacing 10 give 210.
            SetLayoutInputForAxis(
                (m_CellSize.x + m_Spacing.x) * minColumns - m_Spacing.x,
                (m_CellSize.x + m_Spacing.x) * preferredColumns - m_Spacing.x,
                0);
        }
    }
}
