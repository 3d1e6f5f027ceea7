/*
 * Holds the string constants used for analytics events. Top-level values fill ST1, and nested
 * class constants either name events or fill ST2 and ST3. The Params classes hold the keys passed
 * to Parameter, which the commands and mediators here chain onto factory-built events.
 */
namespace CalsaLio.Analytics
{
    public static class  AnalyticsCategory
    {
		/// <summary>
		/// These are the ST1 values. MENU also serves as the default state of
		/// BottomMenuAnalyticsModel.
		/// </summary>
		public const string LAUNCH = "launch";
		public const string MONETIZATION = "monetization";
		public const string MENU = "menu";
		public const string GAMEPLAY = "gameplay";

        /// <summary>
        /// CUSTOM, OPTIONS, BUTTON and EXIT are used as ST2. The nested classes name the events
        /// logged under each of them.
        /// </summary>
        public static class Menu
        {
            public const string CUSTOM = "custom";
            public const string OPTIONS = "options";
            public const string BUTTON = "button";
            public const string EXIT = "exit";

            public static class Custom
            {
                public const string PRESET_CHOSEN = "preset_chosen";
                public const string PRESET_UNLOCKED = "preset_unlocked";
                public const string PRESET_LOCKED = "preset_locked";

                /// <summary>
                /// Used as ST3 for the gift claimed event.
                /// </summary>
                public const string RETENTION = "retention";
                
                public static class Retention
                {
                    public static string GIFT_CLAIMED = "gift_claimed";
                    
                    /// <summary>
                    /// Keys for the claimed bonus ID and its value. The value is the currency
                    /// amount or the item price, as computed by
                    /// RetentionBonusCollectedAnalyticsCommand.
                    /// </summary>
                    public static class Params
                    {
                        public const string ITEM_ID = "item_id";
                        public const string ITEM_VALUE = "item_value";
                    }
                }
                
                public static class Params
                {
                    public const string PRESET_ID = "preset_id";
                    
                }
            }
            
            /// <summary>
            /// Bottom menu button clicks use BUTTON as ST2 and the current bottom menu state as
            /// ST3.
            /// </summary>
            public static class Button
            {
                public const string RANK_CLICKED = "rank_clicked";
                public const string OPTIONS_CLICKED = "options_clicked";
                public const string PRESETS_CLICKED = "presets_clicked";
            }

            /// <summary>
            /// DISPLAYED is logged when the quit window registers and YES when the close button is
            /// clicked. NO is logged when the window is removed while the app is not quitting.
            /// </summary>
            public static class Exit
            {
                public const string GAME_EXIT_DISPLAYED = "game_exit_displayed";
                public const string GAME_EXIT_YES = "game_exit_yes";
                public const string GAME_EXIT_NO = "game_exit_no";
            }

            public static class Options
            {
                public const string MUSIC_TURNED_OFF = "music_turned_off";
                public const string MUSIC_TURNED_ON = "music_turned_on";
                public const string SOUND_TURNED_OFF = "sound_turned_off";
                public const string SOUND_TURNED_ON = "sound_turned_on";
                public const string ABOUT_CLICKED = "about_clicked";
                /// <summary>
                /// Used as ST3 for the name and avatar change events.
                /// </summary>
                public const string PROFILE = "profile";

                public static class Profile
                {
                    public const string NAME_CHANGED = "name_changed";
                    public const string AVATAR_CHANGED = "avatar_change";
                }
            }
        }

        /// <summary>
        /// Gameplay events use GAMEPLAY as ST1. Pause, resume, finish and exit send the current
        /// score as Value.
        /// </summary>
        public static class Gameplay
        {
            public const string GAME_STARTED = "game_started";
            public const string GAME_PAUSED = "game_paused";
            public const string GAME_RESUMED = "game_resumed";
            public const string GAME_FINISHED = "game_finished";
            public const string GAME_EXITED = "game_exited";

            public const string HSCORE_ = "hscore_";

            /// <summary>
            /// RESULT and CONTINUE are ST2 values for the nested Result and Continue groups.
            /// </summary>
            public const string RESULT = "result";

            public const string CONTINUE = "continue";
            /// <summary>
            /// The shown events are logged only when ContinueAnalyticsModel allows it, and the
            /// click events on every click.
            /// </summary>
            public static class Continue
            {
                public const string CONTINUE_BUTTON_SHOWN = "continue_button_shown";
                public const string CONTINUE_BUTTON_CLICK = "continue_button_click";
                public const string CONTINUE_TIME_END = "continue_time_end";
                public const string NO_THANKS_BUTTON_SHOWN = "no_thanks_button_shown";
                public const string NO_THANKS_BUTTON_CLICK = "no_thanks_button_click";
            }
            

            public static class Result
            {
                public const string REWARD_CLICKED = "reward_clicked";
                public const string REWARD_COLLECTED = "reward_collected";
                public const string REWARD_SHOWN = "reward_shown";
            }
            
        }

        /// <summary>
        /// LAUNCH holds the same string as the top-level LAUNCH but belongs to this nested group.
        /// </summary>
        public static class Launch
        {
            public const string LAUNCH = "launch";
			public const string RESUME = "resume";
            public const string LAUNCH_OPENED = "launch_opened";
            public const string BACK_OPENED = "back_opened";
        }

        /// <summary>
        /// Ad video events. The REWARDED parameter carries whether the placement is rewarded.
        /// </summary>
        public static class Monetization
        {
            public const string VIDEO_STARTED = "video_started";
            public const string VIDEO_FINISHED = "video_finished";

            public static class Params
            {
                public const string REWARDED = "rewarded";
            }
        }
    }
}
