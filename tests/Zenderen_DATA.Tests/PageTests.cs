/*
 * UI tests that open gauge data as DevicePage tabs inside a real FormMain. They drive the page's
 * grids, charts, statistics, comment box and toolbar, reaching private controls by reflection.
 * xUnit builds a new instance for every test, so each test gets its own form and Dispose closes
 * it. Page shows the form and pumps messages before returning, so controls are laid out before a
 * test reads them. Modal boxes opened while closing are answered through
 * ReportTests.MessageShownBy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZedGraph;
using Zenderen.Gauges;
using Zenderen.Zenderen_DATA.GUI;

namespace Zenderen.Zenderen_DATA.Tests
{
    public class PageTests : IDisposable
    {
        private FormMain form = new FormMain();

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Reads a private instance field by name. GetField returns null for a wrong name, so a
        /// renamed field fails here with NullReferenceException, and a wrong T fails with
        /// InvalidCastException.
        /// </summary>
        private static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Opens the gauge as a page of the main window, shown, with its first group chosen.
        /// </summary>
        private DevicePage Page(GaugeBasic gauge)
        {
            // The path given here is what the info tab and the save prompt later show.
            DevicePage page = new DevicePage(gauge, Get<FormMain.ToolstripProvider>(form, "toolstripEditProvider"), "/data/a.b2");
            TabControl tabs = Get<TabControl>(form, "tabDevices");
            tabs.Controls.Add(page);
            tabs.Visible = true;
            form.Show();
            // Pumps pending messages so the page's load and layout handlers run before the test
            // reads its controls.
            Application.DoEvents();
            return page;
        }

        private static GraphPane Pane(DevicePage page, string chart)
        {
            // The ZedGraphControl is taken to be the chart box's first child control.
            return ((ZedGraphControl)Get<ChartBox>(page, chart).Controls[0]).GraphPane;
        }

        [Fact]
        public void StatisticsCountActivePointsWithEditedValues()
        {
            // One group of four points is built from a framed datagram; the fourth point is then
            // made inactive and the third's final value set to 6.
            GaugeBasic.Group group = new GaugeBulat2(Datagrams.Framed("Bulat2", new int[] { 0x4064, 0x40C8, 0x412C, 0x43E8 })).GetGroup(0);
            DataTable points = group.GetPointsTable();
            points.Rows[3]["isActive"] = false;
            points.Rows[2]["final"] = 6f;
            StatBox box = new StatBox("мм");
            box.RefreshTable(group);
            StatParameters s = box.GetStatParams();
            // The expected figures fit active finals 1, 2 and 6: mean 3, range 5, sample deviation
            // sqrt(14/2)=2.646, coefficient 2.646/3 = 88.19 percent.
            Assert.Equal(new[] { "3", "3.0", "1.0", "6.0", "5.0", "2.646", "88.192" },
                new[] { s.readings, s.mean, s.min, s.max, s.range, s.standardDeviation, s.coefOfVariation });
        }

        [Fact]
        public void EditStoresFinalMarksEditedAndRaisesTableChanged()
        {
            DataTable points = new GaugeBulat2(Datagrams.Bulat2()).GetGroup(0).GetPointsTable();
            GridPoints grid = new GridPoints();
            form.Controls.Add(grid);
            form.Show();
            grid.LoadData(points, "0.0##");
            object seen = null;
            // The handler reads the current version of row 1's final at event time, so the
            // assertion also proves the value was committed before TableChanged fired.
            grid.TableChanged += delegate { seen = points.Rows[1]["final", DataRowVersion.Current]; };
            // Column 1 is the editable final value; ending an edit with no change must not mark
            // the row edited.
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(true);
            grid.EndEdit(); // left unchanged
            grid.CurrentCell = grid.Rows[1].Cells[1];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "7";
            grid.EndEdit();
            // The stored value must be a boxed float 7, not the typed string or a double, for this
            // to pass.
            Assert.Equal(7f, seen);
            Assert.True((bool)points.Rows[1]["isEdited"]);
            Assert.False((bool)points.Rows[0]["isEdited"]);
        }

        [Fact]
        public void ChoosingGroupShowsPointsChartsHistogramAndStatistics()
        {
            DevicePage page = Page(new GaugeBulat2(Datagrams.Bulat2()));
            GridGroups groups = Get<GridGroups>(page, "gridGroups");
            // Choosing the second group reloads every view from that group's two points.
            groups.CurrentCell = groups.Rows[1].Cells[0];
            Assert.Equal(2, Get<GridPoints>(page, "gridPoints").Rows.Count);
            Assert.Equal(2, Pane(page, "tabChartPoint").CurveList[0].Points.Count);
            Assert.Equal(2, Pane(page, "tabChartStairs").CurveList[0].Points.Count);
            // With two points the histogram draws no bars and holds a text object with this
            // message instead.
            Assert.Equal(strings_GUI.CoupleSizeTooSmall, ((TextObj)Pane(page, "tabChartHist").GraphObjList[0]).Text);
            Assert.Equal("2.55", Get<StatBox>(page, "statBox").GetStatParams().mean);
        }

        [Fact]
        public void UntickingPointUpdatesChartsAndStatisticsAndMarksPageChanged()
        {
            DevicePage page = Page(new GaugeBulat2(Datagrams.Bulat2()));
            Assert.Empty(Pane(page, "tabChartHist").GraphObjList);
            GridPoints grid = Get<GridPoints>(page, "gridPoints");
            // Column 2 holds the isActive check box.
            grid.CurrentCell = grid.Rows[3].Cells[2];
            // a click on the check box
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(2, 3) });
            // Unticking one of four points marks the document changed, and charts and statistics
            // are rebuilt from the three active points.
            Assert.True(page.IsDocChanged());
            Assert.Equal(3, Pane(page, "tabChartPoint").CurveList[0].Points.Count);
            Assert.Equal(3, Pane(page, "tabChartStairs").CurveList[0].Points.Count);
            // The histogram pane, empty with four active points, now holds one graph object.
            Assert.Single(Pane(page, "tabChartHist").GraphObjList);
            Assert.Equal("2.75", Get<StatBox>(page, "statBox").GetStatParams().mean);
        }

        [Fact]
        public void HistogramCountsEveryPoint()
        {
            ZedHist hist = new ZedHist("мм");
            // two bars 0.25 wide from 0.1: in floats their right edge falls short of 0.6
            hist.FillChart(new List<float> { 0.1f, 0.2f, 0.3f, 0.6f }, "0.0");
            IPointList bars = hist.GraphPane.CurveList[0].Points;
            // The first bar must count 0.1, 0.2 and 0.3, and the second 0.6, so the point at the
            // rounded edge is not lost.
            Assert.Equal(new[] { 3.0, 1.0 }, new[] { bars[0].Y, bars[1].Y });
        }

        [Fact]
        public void PageFollowsTheWindowAfterTheSplitterIsDragged()
        {
            DevicePage page = Page(new GaugeBulat2(Datagrams.Bulat2()));
            SplitContainer split = Get<SplitContainer>(page, "containerH");
            // a drag over two mouse moves
            split.OnSplitterMoving(new SplitterCancelEventArgs(300, 10, 300, 10));
            split.OnSplitterMoving(new SplitterCancelEventArgs(310, 10, 310, 10));
            split.OnSplitterMoved(new SplitterEventArgs(310, 10, 310, 10));
            int width = split.Panel2.Width;
            // After the drag, widening the window must still widen the right panel rather than
            // leave it at the dragged width.
            form.Width += 200;
            Application.DoEvents();
            Assert.True(split.Panel2.Width > width);
        }

        [Fact]
        public void CommentBoxShowsAndEditsGaugeComment()
        {
            // A first page is opened so that the gauge with a comment sits on a second tab.
            Page(new GaugeBulat2(Datagrams.Bulat2()));
            GaugeBasic gauge = new GaugeBulat2(Datagrams.Bulat2());
            gauge.comment = "участок 2";
            DevicePage page = Page(gauge); // a second page, chosen, as after a second Open
            Get<TabControl>(form, "tabDevices").SelectedTab = page;
            Get<TabControl>(page, "tabInfoGauge").SelectedTab = Get<TabPage>(page, "tabInfoComment");
            Application.DoEvents();
            CommentBox box = Get<CommentBox>(page, "commentBox");
            Assert.Equal("участок 2", box.Text);
            box.Select();
            box.Text = "труба 3"; // still in the box, as when Save is pressed on the toolbar
            // Setting Text writes straight through to the gauge's comment and marks the page
            // changed.
            Assert.Equal("труба 3", gauge.comment);
            Assert.True(page.IsDocChanged());
        }

        [Fact]
        public void GaugeInfoTabShowsTypePathAndDate()
        {
            GaugeBasic gauge = new GaugeBulat2(Datagrams.Bulat2());
            ListView info = Get<GaugeInfoBox>(Page(gauge), "gaugeInfoBox");
            // The type, file path and reading date sit in the second column of the first three
            // rows.
            Assert.Equal(new[] { GaugeTypesStrings.GetString(GaugeTypes.Булат_2), "/data/a.b2", gauge.GetDate().ToShortDateString() },
                new[] { info.Items[0].SubItems[1].Text, info.Items[1].SubItems[1].Text, info.Items[2].SubItems[1].Text });
        }

        [Fact]
        public void CloseAsksOnlyForAChangedPageAndCancelKeepsTheWindow()
        {
            TabControl tabs = Get<TabControl>(form, "tabDevices");
            Page(new GaugeBulat2(Datagrams.Bulat2())); // opened from a file, not changed
            // An unchanged page closes with no message box, so MessageShownBy returns an empty
            // string and the tab goes.
            Assert.Equal("", ReportTests.MessageShownBy(Get<ToolStripItem>(form, "buttonClose").PerformClick));
            Assert.Empty(tabs.Controls);

            DevicePage page = Page(new GaugeBulat2(Datagrams.Bulat2()));
            // Editing the comment makes the page changed, so closing must now ask.
            Get<CommentBox>(page, "commentBox").Text = "труба 3";
            string prompt = ReportTests.MessageShownBy(form.Close); // answered Cancel
            // The prompt names the file path in single quotes.
            Assert.Contains(string.Format(strings_GUI.SavePromptDialog, "'/data/a.b2'"), prompt);
            Assert.True(form.Visible);
            Assert.True(tabs.Controls.Contains(page));

            // Yes opens a save dialog, which MessageShownBy cancels; a cancelled save also keeps
            // the window open.
            ReportTests.MessageShownBy(form.Close, DialogResult.Yes); // then Cancel in the save dialog
            Assert.True(form.Visible);
            Assert.True(tabs.Controls.Contains(page));
        }

        [Fact]
        public void EditButtonsActOnFocusedControlWhereOffered()
        {
            DevicePage page = Page(new GaugeBulat2(Datagrams.Bulat2()));
            ToolStripItem copy = Get<ToolStripItem>(form, "buttonCopy"), paste = Get<ToolStripItem>(form, "buttonPaste"),
                selectAll = Get<ToolStripItem>(form, "buttonSelectAll");
            GridPoints grid = Get<GridPoints>(page, "gridPoints");
            grid.Select();
            // With the points grid focused, Copy and Select all are offered but Paste is not.
            Assert.Equal(new[] { true, false, true }, new[] { copy.Enabled, paste.Enabled, selectAll.Enabled });
            selectAll.PerformClick();
            // Select all covers every cell of the four point rows, twelve in total.
            Assert.Equal(12, grid.SelectedCells.Count);
            grid.ContextMenuStrip.Items[0].PerformClick(); // Copy in the context menu
            // 2.75 is a final value of the first group, so the copied text includes the grid's
            // values.
            Assert.Contains("2.75", Clipboard.GetText());

            Get<TabControl>(page, "tabInfoGauge").SelectedTab = Get<TabPage>(page, "tabInfoComment");
            CommentBox box = Get<CommentBox>(page, "commentBox");
            box.Select();
            // Paste is offered once the editable comment box has focus, and it inserts the copied
            // grid text.
            Assert.True(paste.Enabled);
            paste.PerformClick();
            Assert.Contains("2.75", box.Text);
        }
    }
}
