/*
 * Connects a game to a local lighting SDK server over HTTP and forwards game events to it as JSON
 * requests. Subclasses fill the event map and application name, then call LaunchApplication.
 * LaunchApplication checks the SDK version, creates or reuses a user token, reads which events the
 * server offers, and starts the default lighting on a background task. EventInput and
 * sendAmbientEvent share the token and the name of the last started event, so a stop always closes
 * whatever the latest start opened. CloseApplication sends its closing events before clearing the
 * link flag, because EventInput does nothing once that flag is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace BrideTia
{
    public class AmbientLinkObj
    {
        /// <summary>
        /// Queried first by LaunchApplication; an empty result from GetSDKVersion stops the whole
        /// launch.
        /// </summary>
        protected static readonly string pathSDKVersion = "http://localhost:1462/sdk/version ";

        /// <summary>
        /// {0}: user token
        /// </summary>
        protected static readonly string pathTrigger = "http://localhost:1462/sdk/{0}/trigger/event";

        /// <summary>
        /// {0}: user token
        /// </summary>
        protected static readonly string pathStart = "http://localhost:1462/sdk/{0}/start/event";

        /// <summary>
        /// {0}: user token
        /// </summary>
        protected static readonly string pathStop = "http://localhost:1462/sdk/{0}/stop/event";

        /// <summary>
        /// {0}: user token
        /// </summary>
        protected static readonly string pathSync = "http://localhost:1462/sdk/{0}/synchronize/event";

        /// <summary>
        /// {0}: user token
        /// </summary>
        protected static readonly string pathDevice = "http://localhost:1462/sdk/{0}/device/event";

        /// <summary>
        /// Only user creation posts here without a token; the other user and event paths take the
        /// token in {0}, as the templates above do.
        /// </summary>
        protected static readonly string pathUser = "http://localhost:1462/sdk/user";
        protected static readonly string pathUserExist = "http://localhost:1462/sdk/{0}/user";
        protected static readonly string pathGetEvents = "http://localhost:1462/sdk/{0}/events ";
        protected static readonly string pathSetOption = "http://localhost:1462/sdk/{0}/option ";

        /// <summary>
        /// Sent as the user name when a new user is created; subclasses set it in their
        /// constructors before launching. An empty value skips the user step in LaunchApplication.
        /// </summary>
        protected string applicatin_name = "";
        /// <summary>
        /// Empty means no user yet. LaunchApplication fills it, and CloseApplication keeps it, so a
        /// second launch looks up the existing user instead of creating one.
        /// </summary>
        protected string user_token = "";
        /// <summary>
        /// Name of the event opened by the most recent start request. A stop request sends this
        /// name, not the one it is given, and clears it after the request goes out, so an empty
        /// value makes stop send nothing.
        /// </summary>
        protected string lastStartStopEvent = "";
        /// <summary>
        /// Maps incoming game event keys to server event names; several keys may share one name.
        /// GetExistEvent updates the stored objects in place.
        /// </summary>
        protected Dictionary<string, events> dEventList = new Dictionary<string, events>();

        /// <summary>
        /// Gates all sending in EventInput. It is set true once a user token is obtained, then
        /// replaced by the result of GetExistEvent.
        /// </summary>
        public bool IsAmbientLink;
        public int game_id;

        /// <summary>
        /// Returns the user token when the link is established and an empty string otherwise. Steps
        /// run in order: version check, closing any earlier session, obtaining a token, loading the
        /// available events, then sending the startup lighting. The token step must set
        /// IsAmbientLink first, because GetExistEvent returns false while it is false.
        /// </summary>
        public string LaunchApplication()
        {
            if (GetSDKVersion() != "")
            {
                // A token here means an earlier launch; closing sends the stop and key colour
                // events while the link flag is still set.
                if (user_token != "")
                {
                    // If we are already connected, close the connection first.
                    CloseApplication();
                }    

                if (applicatin_name != "")
                {
                    // Create a new user with the user name.
                    if (user_token == "")
                    {
                        // applicatin_name is good for this method.
                        try
                        {
                            // The reply is read as JSON with a user_token field; any exception
                            // while reading it returns empty before the link flag is set.
                            string answer_raw = sendAmbientEvent(MethodType.user_create, "", applicatin_name);
                            UserName answer = JavaScriptDeserialize<UserName>(answer_raw);
                            user_token = answer.user_token;
                            IsAmbientLink = true;
                        }
                        catch (Exception ex)
                        {
                            return "";
                        }
                    }
                    // Use the existing user with the user token.
                    else
                    {
                        try
                        {
                            // Looks up the known user; the token in the server's reply replaces
                            // the stored one.
                            string answer_raw = sendAmbientEvent(MethodType.user_exist, user_token, "");
                            UserName answer = JavaScriptDeserialize<UserName>(answer_raw);
                            user_token = answer.user_token;
                            IsAmbientLink = true;
                        }
                        catch (Exception ex)
                        {
                            return "";
                        }
                    }
                }

                // Now we have the user, let's get the events of this game.
                IsAmbientLink = GetExistEvent();

                // Send default (on) value to LightFX for notifying that the game is loading.
                if (IsAmbientLink)
                {
                    // Runs on a thread-pool task, so the caller is not held by the sleeps; in the
                    // shown subclasses that caller is their constructor. The keyboard step itself
                    // waits a further 500 ms before its colour update.
                    Task.Factory.StartNew(() =>
                    {
                        EventInput("keyboard.default", "");
                        // Waits one second between the keyboard setup and starting the default
                        // phase event.
                        System.Threading.Thread.Sleep(1000);
                        EventInput("game_info.phase.default", "");
                    });
                }

                if (IsAmbientLink)
                {
                    return user_token;
                }
            }

            return "";
        }

        /// <summary>
        /// Stops the open start/stop event, then sends the closing key colours, and only then
        /// clears the link flag, since EventInput ignores every call once the flag is false.
        /// EventInput is virtual, so a subclass override also receives these two event strings.
        /// </summary>
        public void CloseApplication()
        {
            // The default LED off event and game_info.phase event will be sent here.
            EventInput("game_info.phase.empty", "");
            EventInput("keyboard.empty", "");
            IsAmbientLink = false;
        }

        /// <summary>
        /// Device request body sent on keyboard.default. The base returns empty, and subclasses
        /// supply their key colours.
        /// </summary>
        protected virtual string DefaultHotkeyLED()
        {
            return "";
        }

        protected virtual string DefaultHotkeyLEDClose()
        {
            return "";
        }

        /// <summary>
        /// Fetches the server's event list for the token. For each mapped event whose name appears
        /// in that list, it copies the availability and type flags; map entries the server lacks
        /// keep their old flags. Returns true when the fetch and parse succeed, even if nothing
        /// matched, and false on any exception or when the link flag is not set.
        /// </summary>
        protected virtual bool GetExistEvent()
        {
            if (IsAmbientLink)
            {
                try
                {
                    string answer_raw = WebClient.WebRequestGet(string.Format(pathGetEvents, user_token), 500);
                    LightObj answer = JavaScriptDeserialize<LightObj>(answer_raw);
                    // ElementAt returns the stored events objects, so the flag assignments change
                    // the map's values in place.
                    for (int i = 0; i < dEventList.Count; i++)
                    {
                        if (answer.events.ContainsKey(dEventList.ElementAt(i).Value.event_name))
                        {
                            dEventList.ElementAt(i).Value.IsAvailable = true;
                            dEventList.ElementAt(i).Value.IsTrigger =
                                answer.events[dEventList.ElementAt(i).Value.event_name].eventtype.trigger;
                            dEventList.ElementAt(i).Value.IsStartStop =
                                answer.events[dEventList.ElementAt(i).Value.event_name].eventtype.startstop;
                            dEventList.ElementAt(i).Value.IsSynchronize =
                                answer.events[dEventList.ElementAt(i).Value.event_name].eventtype.synchronize;
                            dEventList.ElementAt(i).Value.IsDevice =
                                answer.events[dEventList.ElementAt(i).Value.event_name].eventtype.device;
                        }
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the server's version string, or empty on any failure, which LaunchApplication
        /// treats as no server.
        /// </summary>
        protected virtual string GetSDKVersion()
        {
            try
            {
                string answer_raw = WebClient.WebRequestGet(pathSDKVersion, 500);
                // Renames the reply's key so it binds to sdkversion.sdk_version; for example
                // {"version":"1"} becomes {"sdk_version":"1"}.
                answer_raw = answer_raw.Replace("version", "sdk_version");
                sdkversion answer = JavaScriptDeserialize<sdkversion>(answer_raw);
                return answer.sdk_version;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Handles the four lifecycle events shared by all games. Matching uses Contains, so any
        /// event string holding one of them counts, and the first match in this order wins. Does
        /// nothing while the link flag is false; subclass overrides call this first and then handle
        /// their own events.
        /// </summary>
        public virtual void EventInput(string eventFromOverwolf, object value)
        {
            if (IsAmbientLink)
            {
                if (eventFromOverwolf.Contains("game_info.phase.default"))
                {
                    if (dEventList.ContainsKey("game_info.phase.default"))
                    {
                        // Starting records this name as the last start/stop event.
                        sendAmbientEvent(MethodType.start, user_token, dEventList["game_info.phase.default"].event_name);
                    }
                }
                // Send when overwolf is closed.
                else if (eventFromOverwolf.Contains("game_info.phase.empty"))
                {
                    // close last start/stop event.
                    sendAmbientEvent(MethodType.stop, user_token, lastStartStopEvent);
                }
                else if (eventFromOverwolf.Contains("keyboard.default"))
                {
                    // Turns on keyboard and mouse input through the option endpoint before the
                    // colour update; the pause that follows spaces the two requests 500 ms apart.
                    sendAmbientEvent(MethodType.option_set, user_token, "{\"keyboard_mouse_input\":true}");
                    System.Threading.Thread.Sleep(500);

                    // Update keyboard with default color
                    sendAmbientEvent(MethodType.device, user_token, DefaultHotkeyLED());
                }
                else if (eventFromOverwolf.Contains("keyboard.empty"))
                {
                    // Update keyboard with default color
                    sendAmbientEvent(MethodType.device, user_token, DefaultHotkeyLEDClose());
                }
            }
        }

        /// <summary>
        /// sendAmbientEvent switches on these numeric values, so each value must stay paired with
        /// its case there.
        /// </summary>
        protected enum MethodType
        {
            trigger = 1,
            start = 2,
            stop = 3,
            sync = 4,
            device = 5,
            user_create = 6,
            user_exist = 7,
            event_get = 8,
            option_set = 9
        };

        /// <summary>
        /// Send a request to the ambient link server.
        /// </summary>
        /// <param name="method">One of "trigger, start, stop, sync, device, user_create, user_exist, event_get, option_set".</param>
        /// <param name="user_token">The token issued when the user was created.</param>
        /// <param name="request_data">Event name, user name or request body, depending on the method.</param>
        /// <param name="percentage">Used by sync method only.</param>
        /// <returns>An answer from ambient link server.</returns>
        protected virtual string sendAmbientEvent(MethodType method, string user_token, string request_data, int percentage = -1)
        {
            // Builds the request for the chosen method and sends it with the given token. Only
            // user_create, user_exist and event_get return the server's reply; every other method,
            // and any failure, returns empty. Failures are logged with the method, token, data and
            // percentage.
            StringBuilder sb = new StringBuilder();
            try
            {
                switch (Convert.ToInt32(method))
                {
                    case 1:
                        // Doubled braces are literal braces in string.Format, so request_data
                        // "sta_kill" gives the body {"name":"sta_kill"}.
                        sb.Append(string.Format("{{\"name\":\"{0}\"}}", request_data));
                        WebClient.WebRequestPut(string.Format(pathTrigger, user_token), sb.ToString());
                        break;
                    case 2:
                        // Recorded before the request, so the name is kept even if the put fails.
                        lastStartStopEvent = request_data;
                        sb.Append(string.Format("{{\"name\":\"{0}\"}}", request_data));
                        WebClient.WebRequestPut(string.Format(pathStart, user_token), sb.ToString());
                        break;
                    case 3:
                        // The stop body uses the recorded name and ignores request_data; with
                        // nothing recorded, no request is sent. The record is cleared only after
                        // the put returns.
                        if (lastStartStopEvent != "")
                        {
                            sb.Append(string.Format("{{\"name\":\"{0}\"}}", lastStartStopEvent));
                            WebClient.WebRequestPut(string.Format(pathStop, user_token), sb.ToString());
                            lastStartStopEvent = "";
                        }
                        break;
                    case 4:
                        // For example, name "x" with percentage 40 gives {"name":"x",
                        // "percentage":40}; when no percentage is passed, the default of -1 is
                        // sent as is.
                        sb.Append(string.Format("{{\"name\":\"{0}\", \"percentage\":{1}}}", request_data, percentage.ToString()));
                        WebClient.WebRequestPut(string.Format(pathSync, user_token), sb.ToString());
                        break;
                    case 5:
                        // request_data is already a full JSON body, such as the key colour
                        // payloads, and is sent unchanged.
                        WebClient.WebRequestPut(string.Format(pathDevice, user_token), request_data);
                        break;
                    case 6:
                        sb.Append(string.Format("{{\"name\":\"{0}\"}}", request_data));
                        // Creates the user named by request_data; LaunchApplication parses the
                        // reply for its token.
                        return WebClient.WebRequestPost(pathUser, sb.ToString(), 500);
                    case 7:
                        return WebClient.WebRequestGet(string.Format(pathUserExist, user_token), 500);
                    case 8:
                        return WebClient.WebRequestGet(string.Format(pathGetEvents, user_token), 500);
                    case 9:
                        // request_data is the option JSON built by the caller, posted with a
                        // timeout argument of 200 rather than the 500 used elsewhere.
                        WebClient.WebRequestPost(string.Format(pathSetOption, user_token), request_data, 200);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter($"sendAmbientEvent failed! " +
                    $"method={method.ToString()} " +
                    $"user_token={user_token} " +
                    $"event_name={request_data} " +
                    $"percentage={percentage.ToString()} " +
                    $"({ex.Message})", true);
                return "";
            }

            return "";
        }

        /// <summary>
        /// A new serializer is created for each call, so no serializer state is shared between
        /// calls.
        /// </summary>
        protected string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            return jsonSerializer.Serialize(t);
        }
        protected T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            return jsonSerializer.Deserialize<T>(jsonString);
        }
    }
}
