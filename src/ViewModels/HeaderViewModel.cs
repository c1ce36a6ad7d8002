/*
 * Backs the header bar: it shows the point-of-sale profile's name and address, tracks which main
 * page is selected and exposes layout positions for the optional plans and rating-trade blocks.
 * The single _page field drives the four IsPage flags. Setting a flag to true logs an analytics
 * click, stores the page, publishes a page-change message and re-notifies every flag. The event
 * handler keeps that state in step with the shared event bus: it reloads the profile after a
 * successful network update, mirrors page changes made elsewhere and turns tab-next or
 * tab-previous key actions into flag assignments. The Sellers and Tradepoints settings decide
 * which pages can be reached and where their blocks sit.
 */
using System;
using System.Windows.Input;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Keyboard;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.GmApi;
using VelsaRo.GuiPart.ViewModels.Helpers;
using VelsaRo.GuiPart.Utils;

namespace VelsaRo.GuiPart.ViewModels
{
    public class HeaderViewModel : BaseViewModel
    {
        private ICommand _minimizeCommand;

        private string    _name;
        private string    _address;
        /// <summary>
        /// Shared selection state read by all four IsPage properties; it starts on the Kpi page,
        /// which IsPageBonuses reports.
        /// </summary>
        private EnumMainPages _page = EnumMainPages.Kpi;

        public HeaderViewModel()
        {
            UpdateFromPosProfile();

            // Subscribes for the object's lifetime to the profile, page-change and key-press
            // events handled below.
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
        }

        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            if (e.Type == EventType.NetworkChangePosProfile)
            {
                NetworkEvent eventData = (NetworkEvent) e.Data;
                // Started is ignored and FinishSuccess reloads the profile. Any other action is
                // treated as a failure, so its Model must be the error type or the cast throws,
                // and its message is republished as an error notice.
                if (eventData.Action == NetworkActionType.Started)
                    return;

                if (eventData.Action == NetworkActionType.FinishSuccess)
                {
                    UpdateFromPosProfile();
                }
                else
                {
                    var error = (GmError) eventData.Model;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
                        new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, error.Message)));
                }
            }
            else if (e.Type == EventType.PageChangeMainFrame)
            {
                PageChangeMainFrameEvent eventData = (PageChangeMainFrameEvent)e.Data;

                // Updates the selection directly, not through the setters, so a page change
                // announced elsewhere is mirrored here with no analytics click and no republish.
                _page = eventData.Page;

                NotifyPageSwitch();
            }
            
            else if (e.Type == EventType.KeyPress)
            {
                KeyPressEvent eventData = (KeyPressEvent) e.Data;
                // Next cycles Main, Kpi, Plans if Sellers is on, RatingTrade if Tradepoints is on,
                // then back to Main; for example, with Sellers off and Tradepoints on, Kpi goes
                // straight to RatingTrade.
                if (eventData.Event.Equals(KeyActions.KEY_TABNEXT))
                {
                    if (IsPageMain)
                    {
                        IsPageBonuses = true;
                    }
                    else if (IsPageBonuses)
                    {
                        if (Config.Gui.Sellers)
                        {
                            IsPagePlans = true;
                        }
                        else if (Config.Gui.Tradepoints)
                        {
                            IsPageRatingTrade = true;
                        }
                        else
                        {
                            IsPageMain = true;
                        }
                    }
                    else if (IsPagePlans)
                    {
                        if (Config.Gui.Tradepoints)
                        {
                            IsPageRatingTrade = true;
                        }
                        else
                        {
                            IsPageMain = true;
                        }
                    }
                    else if (IsPageRatingTrade)
                        IsPageMain = true;
                }
                else if (eventData.Event.Equals(KeyActions.KEY_TABPREV))
                {
                    // Previous walks the same cycle backwards and skips disabled pages: with both
                    // settings off, Main goes to Kpi and Kpi goes back to Main.
                    if (IsPageMain)
                    {
                        if (Config.Gui.Tradepoints)
                        {
                            IsPageRatingTrade = true;
                        }
                        else if (Config.Gui.Sellers)
                        {
                            IsPagePlans = true;
                        }
                        else
                        {
                            IsPageBonuses = true;
                        }
                    }
                    else if (IsPageBonuses)
                    {
                        IsPageMain = true;
                    }
                    else if (IsPagePlans)
                    {
                        IsPageBonuses = true;
                    }
                    else if (IsPageRatingTrade)
                    {
                        if (Config.Gui.Sellers)
                        {
                            IsPagePlans = true;
                        }
                        else
                        {
                            IsPageBonuses = true;
                        }
                    }
                }
            }
        }

        private void UpdateFromPosProfile()
        {
            GmPosProfileResponseModel pos = DataStore.PosProfile;
            // With no stored profile, the previous name and address are kept and no change is
            // raised.
            if (pos == null)
                return;

            _name = pos.Name;
            _address = pos.Address;

            NotifyPropertyChanged("Address");
            NotifyPropertyChanged("Name");
        }

        public bool IsPageMain
        {
            get { return _page == EnumMainPages.Main; }
            set
            {
                // Only true has an effect. The click is logged under the page being left, because
                // GetCurrentPageName runs before _page changes, and then the new page is published
                // and all four flags are re-notified.
                if (value)
                {
                    Utils.Analytics.LogClick("HeaderButtonSwitchMain", GetCurrentPageName());
                    _page = EnumMainPages.Main;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame, new PageChangeMainFrameEvent(EnumMainPages.Main)));

                    NotifyPageSwitch();
                }
            }
        }

        /// <summary>
        /// Named for bonuses but tied to the Kpi page value.
        /// </summary>
        public bool IsPageBonuses
        {
            get { return _page == EnumMainPages.Kpi; }
            set
            {
                if (value)
                {
                    Utils.Analytics.LogClick("HeaderButtonSwitchKpi", GetCurrentPageName());
                    _page = EnumMainPages.Kpi;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame, new PageChangeMainFrameEvent(EnumMainPages.Kpi)));


                    NotifyPageSwitch();
                }
            }
        }

        public bool IsPagePlans
        {
            get { return _page == EnumMainPages.Plans; }
            set
            {
                if (value)
                {
                    Utils.Analytics.LogClick("HeaderButtonSwitchPlans", GetCurrentPageName());
                    _page = EnumMainPages.Plans;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame, new PageChangeMainFrameEvent(EnumMainPages.Plans)));

                    NotifyPageSwitch();
                }
            }
        }

        public bool IsPageRatingTrade
        {
            get { return _page == EnumMainPages.RatingTrade; }
            set
            {
                if (value)
                {
                    Utils.Analytics.LogClick("HeaderButtonSwitchRatingTrade", GetCurrentPageName());
                    _page = EnumMainPages.RatingTrade;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame, new PageChangeMainFrameEvent(EnumMainPages.RatingTrade)));

                    NotifyPageSwitch();
                }
            }
        }

        private string GetCurrentPageName()
        {
            switch (_page)
            {
                case EnumMainPages.Kpi:
                    return "PageKPI";
                case EnumMainPages.Main:
                    return "PageMain";
                case EnumMainPages.Plans:
                    return "PagePlans";
                case EnumMainPages.RatingTrade:
                    return "PageRatingTrade";
                default:
                    // Any other page value is logged as the text null.
                    return "null";
            }
        }

        public bool IsFullscreen
        {
            get { return Config.Gui.FullScreen; }
        }

        public ICommand MinimizeCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards; the command parameter is
                // ignored.
                if (_minimizeCommand == null)
                    _minimizeCommand = new RelayCommand(param => MinimizeWindow());
                return _minimizeCommand;
            }
        }

        private void MinimizeWindow()
        {
            Utils.Analytics.LogClick("HeaderButtonMinimize", GetCurrentPageName());
            // The header does not touch the window itself; minimizing is left to subscribers of
            // the published Minimize event.
            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.Minimize, null));
        }

        /// <summary>
        /// An invisible position for plans and rating-trade blocks
        /// </summary>
        public static readonly int INVISIBLE_POSITION = 9;

        public string Name
        {
            get { return _name; }
        }

        public string Address
        {
            get { return _address; }
        }

        public int PositionForPlans
        {
            // Positions are computed from the configuration on every read: with Sellers on, plans
            // take 4 and their divider 5, otherwise both get the invisible position.
            get { return Config.Gui.Sellers ? 4 : INVISIBLE_POSITION; }
        }

        public bool IsPlansVisible
        {
            // Visibility follows from the position, so it changes only with the Sellers setting.
            get { return PositionForPlans != INVISIBLE_POSITION; }
        }

        public int PositionForPlansDivider
        {
            get { return Config.Gui.Sellers ? 5 : INVISIBLE_POSITION; }
        }

        public int PositionForRatingTrade
        {
            // Rating-trade moves up into the plans slots when Sellers is off: Tradepoints and
            // Sellers both on gives 6, Tradepoints on alone gives 4, and Tradepoints off gives 9.
            get { return Config.Gui.Tradepoints ? (Config.Gui.Sellers ? 6 : 4) : INVISIBLE_POSITION; }
        }

        public bool IsRatingTradeVisible
        {
            get { return PositionForRatingTrade != INVISIBLE_POSITION; }
        }

        public int PositionForRatingTradeDivider
        {
            // The divider sits one after its block, giving 7, 5 or 9 for the same three cases.
            get { return Config.Gui.Tradepoints ? (Config.Gui.Sellers ? 7 : 5) : INVISIBLE_POSITION; }
        }

        private void NotifyPageSwitch()
        {
            // All four are raised because one switch turns one flag false and another true, and
            // bindings to both must refresh.
            NotifyPropertyChanged("IsPageMain");
            NotifyPropertyChanged("IsPageBonuses");
            NotifyPropertyChanged("IsPagePlans");
            NotifyPropertyChanged("IsPageRatingTrade");
        }
    }
}
