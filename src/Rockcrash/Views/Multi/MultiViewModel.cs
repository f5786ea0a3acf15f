/*
 * Plain settable data and callbacks for MultiView. The constructor fills the three objective slots
 * with met placeholder entries, so a view bound before ObjectiveInfo is replaced shows three
 * filled stars.
 */
using System;

namespace PelroNia.Rockcrash.Views.Multi
{
    public class MultiViewModel : IMultiViewModel
    {
        #region IMultiViewModel

        public string BannerText { get; set; }
        public string AccentImageName { get; set; }
        public MultiButtonMode Mode { get; set; }
        public IObjectiveInfo[] ObjectiveInfo { get; set; }
        public Action Restart { get; set; }
        public Action Resume { get; set; }
        public Action Next { get; set; }
        public Action LevelSelect { get; set; }

        #endregion

        public MultiViewModel()
        {
            ObjectiveInfo = new IObjectiveInfo[3];
            for (var i = 0; i < 3; ++i)
            {
                ObjectiveInfo[i] = new ObjectiveInfo("Do something", ObjectiveState.Met);
            }
        }
    }
}
