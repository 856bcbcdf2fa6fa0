/*
 * A tab page that shows one gauge. The left side holds a groups grid, gauge info and comment tabs,
 * the charts and a report viewer; the right side holds the points grid above a statistics box.
 * Entering a group row loads that group into the points grid, each chart and the statistics, then
 * reloads the report. Editing points refreshes charts, statistics and report the same way and
 * marks the page as changed. Child controls implementing ToolEditUser share the main form's edit
 * toolstrip: entering one configures it and gives the child a cloned context menu, leaving clears
 * it, and the ToolEdit methods act on the active child.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Zenderen.ArchiveSerialization;
using Zenderen.Gauges;
using Zenderen.Zenderen_DATA.Reports;
using Microsoft.Reporting.WinForms;

namespace Zenderen.Zenderen_DATA.GUI
{
    /// <summary>
    /// docChanged is only ever set to true here, so IsDocChanged reports any comment or point edit
    /// since the page was created.
    /// </summary>
    class DevicePage : TabPage
    {
        private SplitContainer containerH;
        private SplitContainer containerVLeft;
        private SplitContainer containerVRight;

        private GridGroups gridGroups;
        private GridPoints gridPoints;
        private GaugeBasic gauge;
        private CommentBox commentBox;
        private TabPage tabInfoComment;
        private TabControl tabInfoGauge;
        private TabPage tabInfoGaugeGroups;
        private TabPage tabInfoGaugeProps;

        private StatBox statBox;

        /// <summary>
        /// Stays null until gridGroups raises its first RowEnter.
        /// </summary>
        private GaugeBasic.Group currentGroup;
        private int currentGroupNum; // нумерация для пользователя
        private TabControl tabCharts;
        private ChartBox tabChartPoint;
        private ChartBox tabChartStairs;
        private ChartBox tabChartHist;

        private FormMain.ToolstripProvider toolstripProvider;
        private GaugeInfoBox gaugeInfoBox;

        // отчеты
        private ReportBindingSource reportSourceIndividuals;
        private ReportBindingSource reportSourceStat;
        private ReportBindingSource reportSourceCharts;
        private MyReportViewer reportView;
        private ReportTree reportTree;
        private TabPage tabReportPage;
        private SplitContainer tabReportPageSplit;
        private string fileName;
        /// <summary>
        /// The focused ToolEditUser child, or null; set in child_Enter and cleared in child_Leave.
        /// </summary>
        private ToolEditUser activeToolEditUser = null;
        private bool docChanged = false;
        private bool splitterMoving = false; // SplitterMoving приходит на каждое движение мыши

        /// <summary>
        /// Order matters. gridGroups, commentBox and gaugeInfoBox must exist before
        /// InitializeComponent places them into tabs, and the split containers it creates must
        /// exist before their panels are filled below.
        /// </summary>
        public DevicePage(GaugeBasic gauge, FormMain.ToolstripProvider toolstripProvider, string fileName) : base("newpage")
        {
            this.gauge = gauge;
            this.toolstripProvider = toolstripProvider;
            this.fileName = fileName;
            this.gridGroups = new GridGroups();
            this.gridGroups.RowEnter += gridGroups_RowEnter;
            gridGroups.LoadData(gauge);
            
            gridPoints = new GridPoints();
            gridPoints.TableChanged += gridPoints_TableChanged;
            gridPoints.Enter += child_Enter;                                // Т.к. первый редактор, добавляется только в момент EnterEvent-a.
            gridPoints.Leave += child_Leave;                                // А контекстный менюшник, сменяется только с MouseUpEventOn-ом,
            gridPoints.MouseUp += child_MouseUp;                            // это и есть только первый, так что все очевидно хорошо

            statBox = new StatBox(gauge.GetMeasureUnit());
            statBox.Enter += child_Enter;
            statBox.Leave += child_Leave;
            statBox.MouseUp += child_MouseUp;

            commentBox = new CommentBox(gauge);
            commentBox.Enter += child_Enter;
            commentBox.Leave += child_Leave;
            commentBox.MouseUp += child_MouseUp;
            commentBox.TextChanged += commentBox_TextChanged;

            gaugeInfoBox = new GaugeInfoBox(
                GaugeTypesStrings.GetString(gauge.GetGaugeType()), fileName, gauge.GetDate().ToShortDateString());

            InitializeComponent();
            // Sizes the upper left pane to one header height per group row; 5 rows with a 20-pixel
            // header give 100.
            containerVLeft.SplitterDistance = gridGroups.Rows.Count * gridGroups.ColumnHeadersHeight;

            containerVLeft.Panel1.Controls.Add(tabInfoGauge);
            containerVLeft.Panel2.Controls.Add(tabCharts);
            
            containerVRight.Panel1.Controls.Add(gridPoints);
            containerVRight.Panel2.Controls.Add(statBox);


            // добавляем вкладки(закладки) в control с вкладками
            tabChartPoint = new ChartBox(new ZedPointChart(strings_GUI.ChartAxisTitle + gauge.GetMeasureUnit()), strings_GUI.IndividualsTitle);
            tabChartStairs = new ChartBox(new ZedStepChart(strings_GUI.ChartAxisTitle + gauge.GetMeasureUnit()), strings_GUI.StairsTitle);
            tabChartHist = new ChartBox(new ZedHist(strings_GUI.ChartAxisTitle + gauge.GetMeasureUnit()), strings_GUI.HistogramTitle);
            tabReportPage = new TabPage(strings_GUI.ReportViewerTitle);

            // инициализируем отчеты
            reportView = new MyReportViewer(new ReportBindingSource[3] {
                reportSourceIndividuals = new ReportBindingSource("Zenderen_Zenderen_DATA_Reports_IndTablePoint"),
                reportSourceStat = new ReportBindingSource("Zenderen_Zenderen_DATA_GUI_StatParameters"),
                reportSourceCharts = new ReportBindingSource("Zenderen_Zenderen_DATA_Reports_ReportCharts")
            });
            tabReportPageSplit = new SplitContainer();
            reportTree = new ReportTree();
            reportTree.Dock = DockStyle.Fill;
            reportTree.AfterSelect += reportTree_AfterSelect;
            reportView.Dock = DockStyle.Fill;
            tabReportPageSplit.BorderStyle = BorderStyle.None;
            tabReportPageSplit.Orientation = Orientation.Vertical;
            tabReportPageSplit.Dock = DockStyle.Fill;
            tabReportPageSplit.SplitterWidth = 3;

            tabReportPageSplit.Panel1.Controls.Add(reportTree);
            tabReportPageSplit.Panel2.Controls.Add(reportView);
            tabReportPage.Controls.Add(tabReportPageSplit);

            tabCharts.Controls.Add(tabChartPoint);
            tabCharts.Controls.Add(tabChartStairs);
            tabCharts.Controls.Add(tabChartHist);
            tabCharts.Controls.Add(tabReportPage);
            tabCharts.SelectTab(tabChartPoint);
        }

        private void commentBox_TextChanged(object sender, EventArgs e)
        {
            docChanged = true;
        }

        private void reportTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only leaf nodes load a report; nodes with children are ignored.
            if (e.Node.Nodes.Count == 0)
            {
                // The same five parameters, in the same order, as gridGroups_RowEnter passes.
                string[] reportParameters = new string[5] {
                    GaugeTypesStrings.GetString(gauge.GetGaugeType()),
                    fileName,
                    gauge.GetDate().ToShortDateString(),
                    currentGroupNum.ToString(),
                    gauge.GetMeasureUnit()};
                // A LocalProcessingException shows a message and clears the tree selection instead
                // of propagating.
                try
                {
                    reportView.LoadReport(reportTree.GetReportSource(), reportParameters);
                    PopulateReport(tabChartPoint.GetImage(), tabChartStairs.GetImage(), tabChartHist.GetImage());
                }
                catch (LocalProcessingException) { MessageBox.Show(strings_GUI.ErrorReportDamaged); reportTree.SelectedNode = null; }
            }
        }

        /// <summary>
        /// Заполняет отчет структурными данными (данные в таблицах и картинки - графики)
        /// </summary>
        /// <param name="chartPointsImg">Картинка графика точек</param>
        /// <param name="chartStairsImg">Картинка графика лестниц</param>
        /// <param name="chartHistImg">Картинка графика гистограммы</param>
        private void PopulateReport(
            Image chartPointsImg, 
            Image chartStairsImg, 
            Image chartHistImg)
        {
            // отчет по таблице индивидов
            List<IndTablePoint> ratedPointsForTableList = new List<IndTablePoint>();
            // Rows are built for every group of the gauge, not only the current one, and carry the
            // 1-based group number.
            int groupNum = gauge.GetGroupNum();
            for (int groupIndex = 0; groupIndex < groupNum; groupIndex++) 
            {
                GaugeBasic.Group group = gauge.GetGroup(groupIndex);
                DataTable points = group.GetPointsTable();
                string frm = group.GetFormat();
                // beenUsed numbers active points within each group and skips inactive ones, which
                // get 0; active, inactive, active gives 1, 0, 2.
                for (int i = 0, beenUsed = 1; i < points.Rows.Count; i++)
                {
                    ratedPointsForTableList.Add(
                        new IndTablePoint(
                            points.Rows[i]["isActive"].Equals(false) ? 0 : beenUsed++,
                            ((float)points.Rows[i]["final"]).ToString(frm),
                            (bool)points.Rows[i]["isActive"],
                            groupIndex + 1));
                }
            }
            reportSourceIndividuals.DataSource = ratedPointsForTableList;
            
            // отчет по статистике
            reportSourceStat.DataSource
                = statBox.GetStatParams();
            // отчет по графикам
            reportSourceCharts.DataSource
                = new ReportCharts(new Image[3] { chartPointsImg, chartStairsImg, chartHistImg });
            // Redraws the viewer once all three sources are assigned.
            reportView.MyRefreshReport();
        }

        /// <summary>
        /// Получает сообщение от одного 
        /// из вложенных в эту страницу элементов;
        /// Показывает контескстное менюшко, если надо
        /// </summary>
        private void child_MouseUp(object sender, MouseEventArgs e)
        {
            // Focusing the child on a right-click lets child_Enter install its toolstrip and
            // context menu for it.
            if (sender is ToolEditUser)
            {
                if (e.Button == MouseButtons.Right)
                {
                    (sender as Control).Focus();
                }
            }
        }

        /// <summary>
        /// Получает сообщение от одного 
        /// из вложенных в эту страницу элементов;
        /// Удаляет toolEditStrip, если надо
        /// </summary>
        private void child_Leave(object sender, EventArgs e)
        {
            if (sender is ToolEditUser)
            {
                // Null clears the toolstrip configuration.
                toolstripProvider.ToolstripConfig(null);
                activeToolEditUser = null;
            }
        }

        /// <summary>
        /// Получает сообщение от одного 
        /// из вложенных в эту страницу элементов;
        /// Добавляет toolEditStrip, если надо
        /// </summary>
        private void child_Enter(object sender, EventArgs e)
        {
            if (sender is ToolEditUser)
            {
                ToolEditUser sender_ = sender as ToolEditUser;
                // The toolstrip shows only this child's abilities. The menu gets copies, because a
                // ToolStripItem belongs to one owner at a time.
                toolstripProvider.ToolstripConfig(sender_.GetToolEditAbilities());
                sender_.SetContextMenuStrip(
                    CloneToolstripItems(toolstripProvider.GetToolstripItems()));
                activeToolEditUser = sender_;
            }
        }

        /// <summary>
        /// Если таблица точек поменялась, обновляется 
        /// график активной группы и таблица статистики
        /// </summary>
        private void gridPoints_TableChanged(object sender, EventArgs e)
        {
            // The charts are refilled before PopulateReport, since the report takes its images
            // from them.
            docChanged = true;
            tabChartPoint.FillChart(currentGroup.GetPointsTable(), currentGroup.GetFormat());
            tabChartStairs.FillChart(currentGroup.GetPointsTable(), currentGroup.GetFormat());
            tabChartHist.FillChart(currentGroup.GetPointsTable(), currentGroup.GetFormat());
            statBox.RefreshTable(currentGroup);

            // Обновление отчётов
            PopulateReport(tabChartPoint.GetImage(), tabChartStairs.GetImage(), tabChartHist.GetImage());

        }

        /// <summary>
        /// Only a TextBox child supports paste; other children ignore it.
        /// </summary>
        public void ToolEditPaste()
        {
            if (activeToolEditUser != null)
            {
                if (activeToolEditUser is TextBox)
                {
                    (activeToolEditUser as TextBox).Paste();
                }
            }
            
        }

        public void ToolEditCopy()
        {
            if (activeToolEditUser != null)
            {
                string clipboardStr = activeToolEditUser.GetClipboardString();
                // Null or empty text leaves the clipboard unchanged; Clipboard.SetText throws on
                // empty text.
                if(clipboardStr != null && clipboardStr != "")
                {
                    Clipboard.SetText(clipboardStr);
                }
            }
        }
        
        public void ToolEditSelectAll()
        {
            if (activeToolEditUser != null)
            {
                if (activeToolEditUser is DataGridView)
                {
                    (activeToolEditUser as DataGridView).SelectAll();
                }
                else if (activeToolEditUser is TextBox)
                {
                    (activeToolEditUser as TextBox).SelectAll();
                }
            }
        }
        
        public bool IsDocChanged()
        {
            return docChanged;
        }
  
        private void gridGroups_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Re-entering the row of the group already shown is a no-op, sparing a reload of grid,
            // charts and report.
            if (currentGroup == gauge.GetGroup(e.RowIndex)) return;

            this.currentGroup = gauge.GetGroup(e.RowIndex);
            currentGroupNum = e.RowIndex + 1;
            DataTable filledTable = gauge.GetGroup(e.RowIndex).GetPointsTable();
            gridPoints.LoadData(filledTable, currentGroup.GetFormat());

            // рисуем график переходов на всех графиках активной страницы
            foreach (Control chart in tabCharts.Controls)
            {
                if (chart is ChartBox)
                {
                    (chart as ChartBox).FillChart(filledTable, currentGroup.GetFormat());
                }
            }

            statBox.RefreshTable(currentGroup);

            string[] reportParameters = new string[5] {
                GaugeTypesStrings.GetString(gauge.GetGaugeType()),
                fileName,
                gauge.GetDate().ToShortDateString(),
                currentGroupNum.ToString(),
                gauge.GetMeasureUnit()};

            // The report is reloaded with the new group number before its data is repopulated.
            reportView.LoadReport(reportTree.GetReportSource(), reportParameters);
            PopulateReport(tabChartPoint.GetImage(), tabChartStairs.GetImage(), tabChartHist.GetImage());
        }

        /// <summary>
        /// containerH splits the page into left and right panes, each split top and bottom; the
        /// constructor fills the panels afterwards. It reads gridGroups, commentBox and
        /// gaugeInfoBox, so they must already exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.containerH = new System.Windows.Forms.SplitContainer();
            this.containerVLeft = new System.Windows.Forms.SplitContainer();
            this.containerVRight = new System.Windows.Forms.SplitContainer();
            this.tabInfoComment = new System.Windows.Forms.TabPage();
            this.tabCharts = new System.Windows.Forms.TabControl();
            this.tabInfoGauge = new System.Windows.Forms.TabControl();
            this.tabInfoGaugeGroups = new System.Windows.Forms.TabPage();
            this.tabInfoGaugeProps = new System.Windows.Forms.TabPage();


            this.SuspendLayout();

            // containerH
            this.containerH.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.containerH.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.containerH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerH.SplitterDistance = this.containerH.Width - 50;
            this.containerH.Panel1.Controls.Add(this.containerVLeft);
            this.containerH.Panel2.Controls.Add(this.containerVRight);
            this.containerH.SplitterMoving += this.containerH_SplitterMoving;
            this.containerH.SplitterMoved += this.containerH_SplitterMoved;

            // containerVLeft
            this.containerVLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.containerVLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.containerVLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerVLeft.Panel2.AutoScroll = true;

            // containerVRight
            this.containerVRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.containerVRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.containerVRight.Dock = System.Windows.Forms.DockStyle.Fill;

            // тaбличка 'Комментарий'
            this.tabInfoComment.Text = strings_GUI.Comments;
            this.tabInfoComment.Controls.Add(this.commentBox);

            // charts(tabControl)
            this.tabCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCharts.Multiline = true;

            // gaugeInfo(tabControl)
            this.tabInfoGauge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabInfoGauge.Multiline = true;
            this.tabInfoGauge.Controls.Add(this.tabInfoGaugeGroups);
            this.tabInfoGauge.Controls.Add(this.tabInfoGaugeProps);
            this.tabInfoGauge.Controls.Add(this.tabInfoComment);
            this.tabInfoGauge.SelectTab(this.tabInfoGaugeGroups);

            this.tabInfoGaugeGroups.Text = strings_GUI.GridGroupsHeader;
            this.tabInfoGaugeGroups.Controls.Add(this.gridGroups);

            this.tabInfoGaugeProps.Text = strings_GUI.GaugeInfoBoxHeader;
            this.tabInfoGaugeProps.Controls.Add(this.gaugeInfoBox);


            // DevicePage
            this.Controls.Add(this.containerH);

            this.ResumeLayout();
        }
        /// <summary>
        /// The drag has finished, so layout suspended in containerH_SplitterMoving resumes and the
        /// flag resets.
        /// </summary>
        private void containerH_SplitterMoved(object sender, SplitterEventArgs e)
        {
            splitterMoving = false;
            ((SplitContainer)sender).ResumeLayout();
        }


        /// <summary>
        /// The flag suspends layout only once per drag, matching the single ResumeLayout in
        /// containerH_SplitterMoved.
        /// </summary>
        private void containerH_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            if (!splitterMoving)
                ((SplitContainer)sender).SuspendLayout();
            splitterMoving = true;
        }
        
        public GaugeTypes GetGaugeType()
        {
            return gauge.GetGaugeType();
        }
        public GaugeBasic GetGauge()
        {
            return gauge;
        }
        /// <summary>
        /// Частично клонирует элементы контекстного 
        /// меню для внедрения его в контрол;
        /// Переназначает ClickEvent для item-ов
        /// </summary>
        private ToolStripItem[] CloneToolstripItems(ToolStripItem[] items)
        {
            // Each copy is a new ToolStripButton with the source's look and enabled state; its
            // clicks go through ContextMenuItem_Click, not the source's handlers.
            ToolStripItem[] myMenuItems = new ToolStripItem[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                ToolStripItem sourceItem = items[i];
                ToolStripButton customItem = new ToolStripButton();
                customItem.Image = sourceItem.Image;
                customItem.ImageTransparentColor = sourceItem.ImageTransparentColor;
                customItem.Name = sourceItem.Name;
                customItem.Size = sourceItem.Size;
                customItem.Text = sourceItem.Text;
                customItem.Enabled = sourceItem.Enabled;

                customItem.Click += ContextMenuItem_Click;

                myMenuItems[i] = customItem;
            }
            return myMenuItems;
        }
        private void ContextMenuItem_Click(object sender, EventArgs e)
        {
            // Maps the clicked copy back to its index through the active child. A negative index
            // means no match; otherwise the original item at that position is clicked, since
            // CloneToolstripItems keeps the order.
            int clickedItemIndex =
                activeToolEditUser.GetClickedItemIndex(sender as ToolStripItem);
            if (clickedItemIndex < 0) { return; }

            // выполняем действие из toolEditStrip в depPage
            toolstripProvider.GetToolstripItems()[clickedItemIndex].PerformClick();
        }

        public string GetFileName()
        {
            return fileName;
        }
    }
}
