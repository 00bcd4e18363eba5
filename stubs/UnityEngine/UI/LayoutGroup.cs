// Stand-in for UnityEngine.UI LayoutGroup and GridLayoutGroup (Unity UI): lays the active children out in a grid of fixed-size cells.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        Vector2 m_Min;
        Vector2 m_Preferred;

        protected RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>The active children taking part in the layout, as of the last CalculateLayoutInputHorizontal.</summary>
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        public virtual float minWidth { get { return m_Min.x; } }
        public virtual float preferredWidth { get { return m_Preferred.x; } }
        public virtual float minHeight { get { return m_Min.y; } }
        public virtual float preferredHeight { get { return m_Preferred.y; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            foreach (Transform child in transform)
            {
                var rt = child as RectTransform;
                if (rt != null && child.gameObject.activeInHierarchy) m_RectChildren.Add(rt);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, int axis)
        {
            m_Min[axis] = totalMin;
            m_Preferred[axis] = totalPreferred;
        }

        /// <summary>Places a child with its top-left corner at pos (measured right and down from the group's top-left).</summary>
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            if (child == null) return;
            child.anchorMin = new Vector2(0f, 1f);
            child.anchorMax = new Vector2(0f, 1f);
            var sizeDelta = child.sizeDelta;
            sizeDelta[axis] = size;
            child.sizeDelta = sizeDelta;
            var anchored = child.anchoredPosition;
            anchored[axis] = axis == 0 ? pos + size * child.pivot.x : -pos - size * (1f - child.pivot.y);
            child.anchoredPosition = anchored;
        }

        protected virtual void OnTransformChildrenChanged() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        [SerializeField] Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }

        int Columns()
        {
            int n = rectChildren.Count;
            if (n == 0) return 1;
            if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
            if (m_Constraint == Constraint.FixedRowCount) return Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f);
            // Flexible: as many as fit in the group's width.
            float width = rectTransform.rect.size.x;
            int fit = Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x));
            return Mathf.Clamp(fit, 1, n);
        }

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
            SetLayoutInputForAxis(
                (m_CellSize.x + m_Spacing.x) * minColumns - m_Spacing.x,
                (m_CellSize.x + m_Spacing.x) * preferredColumns - m_Spacing.x,
                0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int rows = Mathf.CeilToInt(rectChildren.Count / (float)Columns() - 0.001f);
            float height = (m_CellSize.y + m_Spacing.y) * rows - m_Spacing.y;
            SetLayoutInputForAxis(height, height, 1);
        }

        public override void SetLayoutHorizontal() { SetCells(0); }

        public override void SetLayoutVertical() { SetCells(1); }

        /// <summary>Fills rows left to right, top to bottom.</summary>
        void SetCells(int axis)
        {
            int columns = Columns();
            for (int i = 0; i < rectChildren.Count; i++)
            {
                int index = axis == 0 ? i % columns : i / columns;
                SetChildAlongAxis(rectChildren[i], axis, (m_CellSize[axis] + m_Spacing[axis]) * index, m_CellSize[axis]);
            }
        }
    }
}
