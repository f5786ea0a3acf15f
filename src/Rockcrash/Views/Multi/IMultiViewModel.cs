/*
 * Contract for a results or pause panel. It exposes banner text, an accent image, objective
 * entries and button actions as delegates that the view invokes.
 */
using System;

namespace PelroNia.Rockcrash.Views.Multi
{
    public interface IMultiViewModel
    {
        string BannerText { get; }
        string AccentImageName { get; }
        MultiButtonMode Mode { get; }
        IObjectiveInfo[] ObjectiveInfo { get; }
        Action Restart { get; }
        Action Resume { get; }
        Action Next { get; }
        Action LevelSelect { get; }
    }

    /// <summary>
    /// The Resume and Next values mirror the Resume and Next actions, and None is the default.
    /// </summary>
    public enum MultiButtonMode
    {
        None,
        Resume,
        Next
    }

    public interface IObjectiveInfo
    {
        string Description { get; }
        ObjectiveState State { get; }
    }

    /// <summary>
    /// JustMet sits between NotMet and Met, which lets a view tell a newly reached objective from
    /// one already met.
    /// </summary>
    public enum ObjectiveState
    {
        NotMet,
        JustMet,
        Met
    }
}
