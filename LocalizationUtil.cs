/*
 * Maps each LocString key to a user-facing text in the language of the caller's UI culture, with
 * English as the fallback. GetLocString(LocString) reads the two-letter code through
 * GetGUIlanguage and passes it to the two-argument overload. That overload's switch picks one of
 * eleven static dictionaries and indexes it with the key. Static field initializers fill the
 * tables when the class is first used, and nothing in this class writes to them afterwards.
 * Callers that use CallerHistory must run string.Format on the returned text themselves.
 */
using System.Collections.Generic;
using System.Threading;


namespace Zentadex
{
    /// <summary>
    /// Static lookup of user-facing texts keyed by LocString, with one table per language and
    /// LocStrings_Default as the fallback for any code the switch in GetLocString does not list.
    /// </summary>
    class LocalizationUtil
    {
        /// <summary>
        /// Returns the two-letter code of the calling thread's UI culture, so "de-AT" and "de-DE"
        /// both give "de". A culture set on another thread does not affect this call.
        /// </summary>
        public static string GetGUIlanguage()
        {
            // Get windows culture (language) setting
            return System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Every member here must have an entry in every table below. The dictionary indexer in
        /// GetLocString throws KeyNotFoundException for a missing key; it does not fall back to
        /// English.
        /// </summary>
        internal enum LocString
        {
            /// <summary>
            /// Maps to an empty string in every table, so callers get "" rather than an exception.
            /// </summary>
            Unknown,
            /// <summary>
            /// Members have no explicit values, so they count up from 0 in the order written.
            /// Inserting a member in the middle renumbers every later one, and any stored or cast
            /// numeric value would then select a different text. Unknown is 0, which makes it the
            /// default value of an unassigned LocString field. Unlike Unknown, None has visible
            /// text in every table, such as "None" or "Keine".
            /// </summary>
            None,
            /// <summary>
            /// The window title has no common pattern across tables. Some titles end in a dash and
            /// a word for settings or properties, and others carry no suffix. A caller that appends
            /// to the title cannot rely on any fixed ending.
            /// </summary>
            WindowTitle,

            /// <summary>
            /// SimRing, Forward and NoForward are the short forms of the forwarding choices.
            /// Forward never ends in a colon in any table, while the matching FCForward_Forward
            /// always does. Pick the FCForward_ variant when a target is shown right after the
            /// label.
            /// </summary>
            SimRing,
            Forward,
            NoForward,

            /// <summary>
            /// FOTTSearch and FOTTTransfer are one- or two-word action texts in every table. The
            /// languages choose different verbs for them, for example "Suchen"/"Verbinden" in
            /// German and "Trouver"/"Connecter" in French. Length therefore varies, and controls
            /// that show them should not assume the English width.
            /// </summary>
            FOTTSearch,
            FOTTTransfer,
            /// <summary>
            /// In the Cs, Fr and Pt tables only, ShowOTTWindow contains an '&amp;' and
            /// HideOTTWindow does not. In those three languages, the show text gets a mnemonic
            /// letter when Windows Forms renders it and the hide text gets none. Other uses of the
            /// raw string will show the '&amp;'.
            /// </summary>
            ShowOTTWindow,
            HideOTTWindow,

            /// <summary>
            /// The Dk and zh tables keep the English words for these six contact labels, and the Sk
            /// table keeps "Teams call" for LyncContact. A Danish or Chinese UI therefore shows
            /// English here even though other keys in the same table are translated.
            /// </summary>
            LyncContact,
            WorkContact,
            MobileContact,
            HomeContact,
            OtherContact,
            VoicemailContact,

            /// <summary>
            /// Labels for the three forwarding states, ending in a colon where a number or target
            /// follows.
            /// </summary>
            FCForward_Off,
            /// <summary>
            /// FCForward_Forward and FCForward_Simring end in ':' in every table, because the
            /// forwarding number or target is expected to follow on the same line. FCForward_Off
            /// has no colon in any table, since nothing follows it.
            /// </summary>
            FCForward_Forward,
            FCForward_Simring,

            /// <summary>
            /// Startup and error notices. Several of them say the application will end, but this
            /// class only supplies the text; shutting down happens elsewhere.
            /// </summary>
            Software_found_header,
            /// <summary>
            /// NonInitialized is a single sentence ending in '.' in every table. It reports only
            /// that communication could not be set up and carries no placeholder, so no detail from
            /// the failure can be inserted into it.
            /// </summary>
            NonInitialized,
            /// <summary>
            /// FCFound names another application as the reason to stop. The key only selects that
            /// wording; any check for the other program and any shutdown happen where the text is
            /// used.
            /// </summary>
            FCFound,
            Busylight_Found,
            Busylight_Uninstall,
            /// <summary>
            /// ErrorDuplicateStart and Busylight_Found both describe a second running instance.
            /// Only Busylight_Found says the current app will end, and only in some tables
            /// (English, zh). Choose the key whose wording matches what the caller actually does
            /// next.
            /// </summary>
            ErrorDuplicateStart,
            /// <summary>
            /// The Cs, Dk and Sk tables store the English sentence for ErrorUCOfficeIntegration
            /// unchanged. Users in those languages see English for this error regardless of their
            /// UI culture.
            /// </summary>
            ErrorUCOfficeIntegration,

            /// <summary>
            /// CallerHistory holds a {0} placeholder for string.Format. Every translation must keep
            /// exactly one {0}, or formatting drops the value or throws FormatException.
            /// </summary>
            CallerHistory,
            /// <summary>
            /// The texts for incoming and outgoing are lowercase in every table, matching the
            /// lowercase member names. A caller that puts them at the start of a line or heading
            /// must capitalize them itself.
            /// </summary>
            incoming,
            outgoing,

            /// <summary>
            /// Configuration and status texts. AccessForbidden has the same wording in every table.
            /// </summary>
            ConfigurationError,
            /// <summary>
            /// ConfigurationError is a short phrase without a final period in every table. The next
            /// three members are full sentences ending in '.'. This makes ConfigurationError
            /// suitable as a caption, with one of the others as the message body.
            /// </summary>
            DuplicateHotkey,
            DuplicateEntry,
            UnknownError,
            /// <summary>
            /// ConnectedDevices ends in ':' in every table, so a device list or count is expected
            /// to follow it directly.
            /// </summary>
            ConnectedDevices,
            /// <summary>
            /// ConfigurationChanged has no final punctuation in any table. PleaseRestartIMClient
            /// always ends in '.', so the two can be placed as caption and body in that order.
            /// </summary>
            ConfigurationChanged,
            PleaseRestartIMClient,
            AccessForbidden
        }

        /// <summary>
        /// Uses the current thread's UI language, so results can differ between threads with
        /// different UI cultures.
        /// </summary>
        internal static string GetLocString(LocString stringToGet)
        {
            // GetGUIlanguage is called again on every lookup and nothing is cached. A change to
            // the thread's UI culture takes effect on the next call. For example, a thread set to
            // "fr-CA" yields "fr" and so reads LocStrings_Fr.
            return GetLocString(stringToGet, GetGUIlanguage());
        }

        /// <summary>
        /// The language match is exact and case-sensitive, so "DE" or "de-DE" goes to the default
        /// table. A null language matches no case and also gets English. Only the key lookup can
        /// throw, when a table lacks stringToGet.
        /// </summary>
        internal static string GetLocString(LocString stringToGet, string language)
        {
            // This starting value is always replaced, because every branch of the switch assigns
            // before returning.
            string localizedString = "";

            // Each case needs a matching table that holds every LocString member. Adding a
            // language means adding both the table and the case.
            switch (language)
            {
                // Each case string is a lowercase two-letter code of the kind
                // TwoLetterISOLanguageName returns. Regional variants such as "cs-CZ" only reach
                // this case after being reduced to "cs" by the one-argument overload.
                case "cs":
                    localizedString = LocStrings_Cs[stringToGet];
                    break;
                case "de":
                    localizedString = LocStrings_De[stringToGet];
                    break;
                // The case string is "da", while the table it reads is named LocStrings_Dk. When
                // adding or searching for a language, match on the case string, because the table
                // names do not always equal the codes.
                case "da":
                    localizedString = LocStrings_Dk[stringToGet];
                    break;
                // Every Spanish culture, for example "es-ES" or "es-MX", reduces to "es" and
                // shares this single table. The same holds for the Portuguese and German cases, so
                // no regional differences can be expressed.
                case "es":
                    localizedString = LocStrings_Es[stringToGet];
                    break;
                case "it":
                    localizedString = LocStrings_It[stringToGet];
                    break;
                case "nl":
                    localizedString = LocStrings_Nl[stringToGet];
                    break;
                case "fr":
                    localizedString = LocStrings_Fr[stringToGet];
                    break;
                case "pt":
                    localizedString = LocStrings_Pt[stringToGet];
                    break;
                case "sk":
                    localizedString = LocStrings_Sk[stringToGet];
                    break;
                // Both simplified and traditional Chinese cultures report "zh" as their two-letter
                // code, so they land on the same table. Many entries there are English, so a
                // Chinese UI shows mixed languages.
                case "zh":
                    localizedString = LocStrings_zh[stringToGet];
                    break;
                // Any code not listed above, including the invariant culture's code, gets the
                // English table.
                default:
                    // This branch also catches languages that have a table-like name but no case,
                    // so a new table stays unused until a case is added above. An unknown code
                    // does not raise an error; it just gets English.
                    localizedString = LocStrings_Default[stringToGet];
                    break;
            }

            // The result is exactly what the chosen table holds. For Unknown that is "" in every
            // table, so an empty return value does not by itself mean the lookup went wrong.
            return localizedString;
        }


        /// <summary>
        /// Fallback English table. Keep it complete, because every unmatched language lands here
        /// and a missing key throws instead of returning text.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Default = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "None" },
            { LocString.WindowTitle, "Phone tools for Teams - Settings" },

            { LocString.SimRing, "Simultaneously ring" },
            { LocString.Forward, "All calls forwarded to" },
            { LocString.NoForward, "Turn off call forwarding" },
            { LocString.FOTTSearch, "Search" },
            { LocString.FOTTTransfer, "Transfer" },
            { LocString.ShowOTTWindow, "Show Transfer Window" },
            { LocString.HideOTTWindow,"Hide Transfer Window" },
            { LocString.LyncContact, "Teams call" },
            { LocString.WorkContact, "Work" },
            { LocString.MobileContact, "Mobile" },
            { LocString.HomeContact,"Home" },
            { LocString.OtherContact, "Other phone" },
            { LocString.VoicemailContact, "Voicemail" },
            { LocString.FCForward_Off,"No Forwarding"},
            { LocString.FCForward_Forward, "All calls forwarded to:" },
            { LocString.FCForward_Simring, "Simultaneus Ring to:" },

            { LocString.Software_found_header,"Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Communication to Teams-client cannot be initialized." },
            { LocString.Busylight_Uninstall, "Incompatible Busylight software found. Please uninstall it. The incompatible application will be terminated now." },
            { LocString.FCFound, "FC is started already. Busylight will be terminated now." },
            { LocString.Busylight_Found, "A Busylight software is started already. There can be only one Busylight run at the time. This Busylight app will be terminated now." },
            { LocString.ErrorDuplicateStart, "Busylight application is already running in your system tray." },
            { LocString.ErrorUCOfficeIntegration, "COM interface problem with Microsoft UCOfficeIntegration. Please repair your Microsoft Office or Lync installation with a repair installation and try again." },

            { LocString.CallerHistory, "Caller history for {0}" },
            { LocString.incoming, "incoming" },
            { LocString.outgoing, "outgoing" },

            { LocString.ConfigurationError, "Configuration error" },
            { LocString.DuplicateHotkey, "Hotkey definition is duplicate." },
            { LocString.DuplicateEntry, "Duplicate entry." },
            { LocString.UnknownError, "Unknown error." },
            { LocString.ConnectedDevices, "Connected devices:" },
            { LocString.ConfigurationChanged, "IMClient configuration changed" },
            { LocString.PleaseRestartIMClient, "Please restart IM Client for complete Busylight functionality." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };



        /// <summary>
        /// The language tables follow the same key set as the default table. The order of entries
        /// inside a table does not matter, but a repeated key makes the collection initializer
        /// throw ArgumentException when the class is first used. Because that happens during static
        /// initialization, it surfaces as TypeInitializationException on the first call to any
        /// member. An '&amp;' inside a text marks the next letter as a keyboard mnemonic when
        /// Windows Forms shows it on a menu or button.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_De = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" }, 
            { LocString.None, "Keine" }, 
            { LocString.WindowTitle, "Telefonie-Einstellungen" },
            { LocString.SimRing, "Gleichzeitig anrufen" },
            { LocString.Forward, "Alle Anrufe umleiten an" },
            { LocString.NoForward, "Rufumleitung deaktivieren" }, 
            { LocString.FOTTSearch, "Suchen" },
            { LocString.FOTTTransfer, "Verbinden" },
            { LocString.ShowOTTWindow, "Zeige Transferfenster" },
            { LocString.HideOTTWindow, "Verberge Transferfenster" },
            { LocString.LyncContact, "Teams-Anruf" },
            { LocString.WorkContact, "Geschäftlich" },
            { LocString.MobileContact, "Mobiltelefon" },
            { LocString.HomeContact, "Privat" },
            { LocString.OtherContact, "Weiteres Telefon" },
            { LocString.VoicemailContact, "Voicemail" },

            { LocString.FCForward_Off,"Keine Weiterleitung"},
            { LocString.FCForward_Forward, "Alle Anrufe weiterleiten an:" },
            { LocString.FCForward_Simring, "Gleichzeitiges Kingeln bei:" },

            { LocString.Software_found_header, "Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Kommunikation zum Teams-Client kann nicht aufgebaut werden." },
            { LocString.Busylight_Uninstall, "Es wurde eine inkompatible Busylight-Software gefunden. Bitte deinstallieren Sie diese. Das inkompatible Programm wird nun beendet." },
            { LocString.FCFound, "FC läuft bereits. Busylight wird daher beendet." },
            { LocString.Busylight_Found, "Eine Busylight App wurde schon gestartet. Es kann nur immer eine Busylight App laufen." },
            { LocString.ErrorDuplicateStart, "Busylight Applikation läuft bereits in der Taskleiste." },
            { LocString.ErrorUCOfficeIntegration, "COM-Interface-Problem mit Microsoft UCOfficeIntegration. Bitte wenden Sie eine Microsoft Office oder Lync Reparaturinstallation an und versuchen es anschließend noch einmal." },

            { LocString.CallerHistory, "Anruferhistorie für {0}" },
            { LocString.incoming, "eingehend" },
            { LocString.outgoing, "ausgehend" },

            { LocString.ConfigurationError, "Konfigurationsfehler" },
            { LocString.DuplicateHotkey, "Hotkeys sind identisch." },
            { LocString.DuplicateEntry, "Doppelter Eintrag." },
            { LocString.UnknownError, "Unbekannter Fehler." },
            { LocString.ConnectedDevices, "Angeschlossene Geräte:" },
            { LocString.ConfigurationChanged, "IMClient-Konfiguration wurde geändert" },
            { LocString.PleaseRestartIMClient, "Bitte starten Sie IM Client neu, um die volle Busylight-Funktion zu erhalten." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The Czech table lists ErrorDuplicateStart before FCFound and Busylight_Found, unlike the
        /// English table. Order is irrelevant to the dictionary. ErrorUCOfficeIntegration and
        /// Busylight_Found keep the English wording here.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Cs = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Žádný" },
            { LocString.WindowTitle, "Telefon nástroje pro Teams - Vlastnosti" },
            { LocString.SimRing, "Vyzvánet soubežne" },
            { LocString.Forward, "Všechny hovory přesměrovány na" },
            { LocString.NoForward, "Vypnout presmerovávání volání" },
            { LocString.FOTTSearch, "Zjistit" },
            { LocString.FOTTTransfer, "Přenos" },
            { LocString.ShowOTTWindow, "Zobrazit &tlačítko pro  přepojení" },
            { LocString.HideOTTWindow,"Skrýt okno převodu" },
            { LocString.LyncContact, "Teams" },
            { LocString.WorkContact, "Zaměstnání" },
            { LocString.MobileContact, "Mobilní" },
            { LocString.HomeContact, "Domů" },
            { LocString.OtherContact, "Jiný telefon" },
            { LocString.VoicemailContact, "Hlasová schránka" },

            { LocString.FCForward_Off,"No spedice"},
            { LocString.FCForward_Forward, "Všechny hovory jsou přesměrovány na:" },
            { LocString.FCForward_Simring, "Současné vyzvánění na:" },


            { LocString.Software_found_header, "Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Nelze inicializovat komunikaci klienta Teams." },
            { LocString.Busylight_Uninstall, "Nekompatibilní Busylight software k dispozici. Prosím odinstalujte. Proces bude nyní ukončena." },
            { LocString.ErrorDuplicateStart, "Busylight aplikace je již spuštěna." },
            { LocString.ErrorUCOfficeIntegration, "COM interface problem with Microsoft UCOfficeIntegration. Please repair your Microsoft Office or Lync installation with a repair installation and try again." },
            { LocString.FCFound, "FC aplikace je spuštěna již. Busylight bude nyní ukončena." },
            { LocString.Busylight_Found, "A Busylight software is started already. There can be only one Busylight run at the time. Busylight will be terminated now." },

            { LocString.CallerHistory, "Historie volajícího na {0}" },
            { LocString.incoming, "příchozí" },
            { LocString.outgoing, "odchozí" },

            { LocString.ConfigurationError, "Chyba konfigurace" },
            { LocString.DuplicateHotkey, "Klávesová zkratka definice je duplicitní." },
            { LocString.DuplicateEntry, "Duplicitní konfigurace." },
            { LocString.UnknownError, "Neznámá chyba." },
            { LocString.ConnectedDevices, "Připojená zařízení:" },
            { LocString.ConfigurationChanged, "IMClient konfigurace byla změněna" },
            { LocString.PleaseRestartIMClient, "Restartujte IM Client, dostat plné funkci Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// Besides the contact labels, the Danish table keeps English for SimRing, Forward,
        /// NoForward and ErrorUCOfficeIntegration. Its FCForward_ labels are translated, so the
        /// short and the colon forms of the same forwarding choice appear in different languages.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Dk = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Ingen" },
            { LocString.WindowTitle, "Telefon værktøjer til Teams - Properties" },
            { LocString.SimRing, "Simultaneously ring" },
            { LocString.Forward, "All calls forwarded to" },
            { LocString.NoForward, "Turn off call forwarding" },
            { LocString.FOTTSearch, "Søg" },
            { LocString.FOTTTransfer, "Overførsel" },
            { LocString.ShowOTTWindow, "Vis transfervinduet" } ,
            { LocString.HideOTTWindow, "Skjule transfervinduet"},
            { LocString.LyncContact, "Teams call" },
            { LocString.WorkContact, "Work" },
            { LocString.MobileContact, "Mobile" },
            { LocString.HomeContact, "Home" },
            { LocString.OtherContact, "Other number" },
            { LocString.VoicemailContact, "Voicemail" },
            { LocString.FCForward_Off,"Ingen videresendelse"},
            { LocString.FCForward_Forward, "Alle opkald viderestilles til:" },
            { LocString.FCForward_Simring, "Parallelringning på:" },


            { LocString.Software_found_header, "Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Meddelelse til Teams kan ikke initialiseres." },
            { LocString.Busylight_Uninstall, "Inkompatibel software Busylight fundet. Venligst afinstallere. Processen standses nu." },
            { LocString.ErrorDuplicateStart, "Busylight er allerede begyndt." },
            { LocString.ErrorUCOfficeIntegration, "COM interface problem with Microsoft UCOfficeIntegration. Please repair your Microsoft Office or Lync installation with a repair installation and try again." },
            { LocString.FCFound, "FC startes allerede. Busylight vil blive opsagt nu." },
            { LocString.Busylight_Found, "En Busylight-software er allerede startet. Der kan kun være én Busylight-løb på det tidspunkt. Denne Busylight app vil være nu." },

            { LocString.CallerHistory, "Kalderen historie for {0}" },
            { LocString.incoming, "indgående" },
            { LocString.outgoing, "udgående" },

            { LocString.ConfigurationError, "Konfigurationsfejl" },
            { LocString.DuplicateHotkey, "Genvejstast definition er identiske." },
            { LocString.DuplicateEntry, "Dublerede konfiguration." },
            { LocString.UnknownError, "Ukendt fejl." },
            { LocString.ConnectedDevices, "Tilsluttede enheder:" },
            { LocString.ConfigurationChanged, "IMClient konfiguration er ændret" },
            { LocString.PleaseRestartIMClient, "Genstart venligst IM Client, for at få den fulde funktion af Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The Spanish table translates every key except the shared header and AccessForbidden. As
        /// in the other tables, CallerHistory keeps its single {0}, so string.Format places the
        /// value at the end: "Historial de llamadas de {0}" with "Ana" gives "Historial de llamadas
        /// de Ana".
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Es = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Ninguno" },
            { LocString.WindowTitle, "Herramientas del teléfono para Teams - Propriedades" },
            { LocString.SimRing, "Llamar simultáneamente a" },
            { LocString.Forward, "Todas las llamadas reenviadas a" },
            { LocString.NoForward, "Desactivar desvío de llamadas" },
            { LocString.FOTTSearch, "Buscar" },
            { LocString.FOTTTransfer, "Transferencia" },
            { LocString.ShowOTTWindow, "Mostrar ventana de transferencia" },
            { LocString.HideOTTWindow, "Ocultar la ventana de transferencia" },
            { LocString.LyncContact, "Teams" },
            { LocString.WorkContact, "Trabajo" },
            { LocString.MobileContact, "Móvil" },
            { LocString.HomeContact, "Casa" },
            { LocString.OtherContact, "Otro teléfono" },
            { LocString.VoicemailContact, "Correo de voz" },
            { LocString.FCForward_Off,"No desvío"},
            { LocString.FCForward_Forward, "Todas las llamadas se desvían a:" },
            { LocString.FCForward_Simring, "Timbre simultáneo en:" },

            { LocString.Software_found_header, "Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Comunicación de Teams no puede ser inicializada." },
            { LocString.Busylight_Uninstall, "Software incompatible Busylight encontrado. Por favor, desinstale. Proceso se detendrá ahora." },
            { LocString.ErrorDuplicateStart, "Busylight ya se ha iniciado." },
            { LocString.ErrorUCOfficeIntegration, "Problema de interfaz COM de Microsoft UCOfficeIntegration. Por favor reparar su instalación de Microsoft Office o Lync con una instalación de reparación e inténtelo de nuevo." },
            { LocString.FCFound, "Aplicación FC ya se ha iniciado. Busylight se dará por terminado ahora." },
            { LocString.Busylight_Found, "Ya se ha iniciado un software Busylight. Sólo puede haber una carrera de Busylight en ese momento. Esta aplicación de Busylight quiere ser ahora." },

            { LocString.CallerHistory, "Historial de llamadas de {0}" },
            { LocString.incoming, "entrante" },
            { LocString.outgoing, "saliente" },

            { LocString.ConfigurationError, "Error de configuración" },
            { LocString.DuplicateHotkey, "Definición de tecla rápido es duplicado." },
            { LocString.DuplicateEntry, "Configuración duplicada." },
            { LocString.UnknownError, "Error desconocido." },
            { LocString.ConnectedDevices, "Dispositivos conectados:" },
            { LocString.ConfigurationChanged, "configuración de IMClient modificado" },
            { LocString.PleaseRestartIMClient, "Por favor reinicie IM Client, para obtener la función completa de Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The French table translates Software_found_header ("pour"), which most tables leave in
        /// English. Its ShowOTTWindow starts with "&amp;O", so the mnemonic is the letter O when
        /// Windows Forms renders it.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Fr = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Aucun" },
            { LocString.WindowTitle, "Outils de téléphone pour Teams - Propriétés" },
            { LocString.SimRing, "Faire sonner simultanément" },
            { LocString.Forward, "Tous les appel acheminés à" },
            { LocString.NoForward, "Désactiver le transfert d'appel" },
            { LocString.FOTTSearch, "Trouver" },
            { LocString.FOTTTransfer, "Connecter" },
            { LocString.ShowOTTWindow, "&Ouvre la fenêtre de transfert" },
            { LocString.HideOTTWindow, "Masquer la fenêtre de transfert" },
            { LocString.LyncContact, "Teams" },
            { LocString.WorkContact, "Travail" },
            { LocString.MobileContact, "Mobile" },
            { LocString.HomeContact, "Privé" },
            { LocString.OtherContact, "Autre téléphone" },
            { LocString.VoicemailContact, "messagerie vocale" },
            { LocString.FCForward_Off,"Aucune expédition"},
            { LocString.FCForward_Forward, "Tous les appels sont renvoyés vers:" },
            { LocString.FCForward_Simring, "Sonnerie simultanée à:" },

            { LocString.Software_found_header, "Busylight pour Microsoft Teams" },
            { LocString.NonInitialized, "Communication à Teams ne peut pas être initialisée." },
            { LocString.Busylight_Uninstall, "Logiciel incompatible de Busylight trouvé. Veuillez désinstaller. L'application incompatible sera terminée maintenant." },
            { LocString.FCFound, "FC est déjà démarré. Busylight sera résilié maintenant." },
            { LocString.Busylight_Found, "Un logiciel Busylight est déjà lancé. Il ne peut y avoir qu'un seul Busylight à la fois. Cette application Busylight veut être maintenant." },
            { LocString.ErrorDuplicateStart, "Busylight est déjà démarré." },
            { LocString.ErrorUCOfficeIntegration, "Problème d'interface COM avec Microsoft UCOfficeIntegration. Réparez votre installation de Microsoft Office ou Lync avec une installation de réparation, puis réessayez." },

            { LocString.CallerHistory, "Histoire de l'appelant pour {0}" },
            { LocString.incoming, "en attente" },
            { LocString.outgoing, "sortant" },

            { LocString.ConfigurationError, "Erreur de configuration" },
            { LocString.DuplicateHotkey, "Définition de raccourci clavier est en double." },
            { LocString.DuplicateEntry, "Configuration en double." },
            { LocString.UnknownError, "Erreur inconnue." },
            { LocString.ConnectedDevices, "Appareils connectés:" },
            { LocString.ConfigurationChanged, "IMClient configuration a été modifiée" },
            { LocString.PleaseRestartIMClient, "S'il vous plaît redémarrer IM Client, pour obtenir la pleine fonction du Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The Italian table also translates Software_found_header ("per"). Its CallerHistory text
        /// puts {0} directly after the noun with no preposition, so the formatted value follows
        /// "Registro chiamate" with only a space between them.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_It = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Nessuno" },
            { LocString.WindowTitle, "Strumenti di telefono per Teams - Proprietá" },
            { LocString.SimRing, "Chiamata contemporanea" },
            { LocString.Forward, "Deviazione di chiamata" },
            { LocString.NoForward, "Disattiva Deviazione di chiamata" },
            { LocString.FOTTSearch, "Trova" },
            { LocString.FOTTTransfer, "Connetti" },
            { LocString.ShowOTTWindow, "Apri la finestra di trasferimento" },
            { LocString.HideOTTWindow, "Nascondi la finestra di trasferimento" },
            { LocString.LyncContact, "Teams" },
            { LocString.WorkContact, "Lavoro" },
            { LocString.MobileContact, "Cellulare" },
            { LocString.HomeContact, "Casa" },
            { LocString.OtherContact, "Altro telefono" },
            { LocString.VoicemailContact, "Voicemail" },
            { LocString.FCForward_Off,"Inoltro di chiamata disattivo"},
            { LocString.FCForward_Forward, "Inoltrare tutte le chiamate al:" },
            { LocString.FCForward_Simring, "Chiama simultaneamente:" },

            { LocString.Software_found_header, "Busylight per Microsoft Teams" },
            { LocString.NonInitialized, "Comunicazione con Teams non può essere inizializzata." },
            { LocString.Busylight_Uninstall, "Trovato Software incompatibile con Busylight. Disinstalla l’applicazione. Il Programma incompatibile verrá chiuso." },
            { LocString.ErrorDuplicateStart, "Busylight è già avviato." },
            { LocString.ErrorUCOfficeIntegration, "Problema d'interfaccia COM con Microsoft UCOfficeIntegration. Ripristinare l'installazione di Microsoft Office o Lync con un'installazione di ripristino e riprovare." },
            { LocString.FCFound, "FC é già in esecuzione. Busylight verrà chiuso." },
            { LocString.Busylight_Found, "Un software Busylight è già stato avviato. Può esserci solo una corsa Busylight alla volta. Questa app Busylight vuole essere adesso." },

            { LocString.CallerHistory, "Registro chiamate {0}" },
            { LocString.incoming, "in arrivo" },
            { LocString.outgoing, "uscente" },

            { LocString.ConfigurationError, "Errore di configurazione" },
            { LocString.DuplicateHotkey, "Definizione di tasti di scelta rapida è duplicato." },
            { LocString.DuplicateEntry, "Configurazione duplicata." },
            { LocString.UnknownError, "Errore sconosciuto." },
            { LocString.ConnectedDevices, "Dispositivi collegati:" },
            { LocString.ConfigurationChanged, "Configurazione IMClient modificata" },
            { LocString.PleaseRestartIMClient, "Si prega di avviare nuovi IM Client per ricevere la funzione completa del Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The Dutch table's WindowTitle and Software_found_header differ in form from the other
        /// tables: the title has no "for" phrase and the header has extra words at the end.
        /// Anything that parses or shortens these texts must not expect the English shape.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Nl = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Geen" },
            { LocString.WindowTitle, "FC - Instellingen" },
            { LocString.SimRing, "Simultaan bellen" },
            { LocString.Forward, "Alle oproepen doorschakelen naar" },
            { LocString.NoForward, "Oproepen doorschakelen annuleren" },
            { LocString.FOTTSearch, "Zoeken" },
            { LocString.FOTTTransfer, "Doorverbinden" },
            { LocString.ShowOTTWindow, "Doorverbindvenster tonen" },
            { LocString.HideOTTWindow, "Doorverbindvenster verbergen" },
            { LocString.LyncContact, "Teams oproep" },
            { LocString.WorkContact, "Werk" },
            { LocString.MobileContact, "Mobiel" },
            { LocString.HomeContact, "Thuis" },
            { LocString.OtherContact, "Ander telefoonnummer" },
            { LocString.VoicemailContact, "Voicemail" },
            { LocString.FCForward_Off,"Geen doorschakeling"},
            { LocString.FCForward_Forward, "Alle oproepen doorschakelen naar:" },
            { LocString.FCForward_Simring, "Simultaan bellen met:" },

            { LocString.Software_found_header, "Busylight for Microsoft Teams voor Bedrijven" },
            { LocString.NonInitialized, "Mededeling aan Teams kan niet worden vastgesteld." },
            { LocString.Busylight_Uninstall, "Incompatibele Busylight software gevonden. De-installeer a.u.b.. De incompatibele toepassing wordt nu beëindigd." },
            { LocString.ErrorDuplicateStart, "Busylight is reeds opgestart." },
            { LocString.ErrorUCOfficeIntegration, "COM interface probleem met Microsoft UCOfficeIntegration. Gelieve het repareren van uw installatie van het Microsoft Office- of Lync met een herstelinstallatie en probeer het opnieuw." },
            { LocString.FCFound, "FC wordt al uitgevoerd. Busylight is daarom beëindigd." },
            { LocString.Busylight_Found, "Een Busylight-software is al gestart. Er kan op dat moment slechts één Busylight worden uitgevoerd. Deze Busylight-app wil nu zijn." },

            { LocString.CallerHistory, "Voorgaande contacten van {0}" },
            { LocString.incoming, "inkomend" },
            { LocString.outgoing, "uitgaand" },

            { LocString.ConfigurationError, "Configuratiefout" },
            { LocString.DuplicateHotkey, "Sneltoetsen zijn identiek." },
            { LocString.DuplicateEntry, "Dubbele configuratie." },
            { LocString.UnknownError, "Onbekende Fout." },
            { LocString.ConnectedDevices, "Aangesloten apparaten:" },
            { LocString.ConfigurationChanged, "Gewijzigd IMClient configuratie" },
            { LocString.PleaseRestartIMClient, "Start opnieuw IM Client, om het volledig functioneren van de Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The Portuguese table starts ShowOTTWindow with "&amp;M", giving the letter M as the
        /// mnemonic in Windows Forms. Its HideOTTWindow has no '&amp;', so only the show text
        /// carries a shortcut in this language.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Pt = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "Nenhum" },
            { LocString.WindowTitle, "Ferramentas de telefone para Teams - Propriedades" },
            { LocString.SimRing, "Ligar simultaneamente para" },
            { LocString.Forward, "Todas chamadas desviadas para" },
            { LocString.NoForward, "Desativar encaminhamento de chamadas" },
            { LocString.FOTTSearch, "Encontrar" },
            { LocString.FOTTTransfer, "Conectar" },
            { LocString.ShowOTTWindow, "&Mostrar a janela de transferência" },
            { LocString.HideOTTWindow, "Ocultar a janela de transferência" },
            { LocString.LyncContact, "Teams" },
            { LocString.WorkContact, "Trabalho" },
            { LocString.MobileContact, "Móvel" },
            { LocString.HomeContact, "Casa" },
            { LocString.OtherContact, "outro telefone" },
            { LocString.VoicemailContact, "Correio de voz" },

            { LocString.FCForward_Off,"No encaminhamento"},
            { LocString.FCForward_Forward, "Todas as chamadas são encaminhadas para:" },
            { LocString.FCForward_Simring, "Toques simultâneos em:" },

            { LocString.Software_found_header, "Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Comunicação ao Teams não pode ser inicializada." },
            { LocString.Busylight_Uninstall, "Software incompatível de Busylight encontrado. Por favor, desinstale. Processo vai ser parado agora." },
            { LocString.FCFound, "Aplicação FC já foi iniciado. Busylight será encerrado agora." },
            { LocString.Busylight_Found, "Um software Busylight já foi iniciado. Pode haver apenas uma corrida Busylight no momento. Este aplicativo Busylight quer ser agora." },
            { LocString.ErrorDuplicateStart, "Busylight já foi iniciado." },
            { LocString.ErrorUCOfficeIntegration, "Problema interface COM com Microsoft UCOfficeIntegration. Por favor, repare a instalação do Microsoft Office ou o Lync com uma instalação de reparo e tente novamente." },

            { LocString.CallerHistory, "História do chamador para {0}" },
            { LocString.incoming, "entrada" },
            { LocString.outgoing, "cessante" },

            { LocString.ConfigurationError, "Erro de configuração" },
            { LocString.DuplicateHotkey, "Definição de hotkey é duplicada." },
            { LocString.DuplicateEntry, "Configuração duplicada." },
            { LocString.UnknownError, "Erro desconhecido." },
            { LocString.ConnectedDevices, "Dispositivos conectados:" },
            { LocString.ConfigurationChanged, "Configuração de IMClient modificada" },
            { LocString.PleaseRestartIMClient, "Por favor reinicie o IM Client, para obter a função completa do Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// The Slovak table keeps English for None, SimRing, Forward, NoForward, FOTTSearch,
        /// FOTTTransfer, LyncContact and ErrorUCOfficeIntegration. The contact labels and the
        /// FCForward_ texts are Slovak, so one screen can mix both languages.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_Sk = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "None" },
            { LocString.WindowTitle, "Telefón nástroje pre Teams - Properties" },
            { LocString.SimRing, "Simultaneously ring" },
            { LocString.Forward, "All calls forwarded to" },
            { LocString.NoForward, "Turn off call forwarding" },
            { LocString.FOTTSearch, "Search" },
            { LocString.FOTTTransfer, "Transfer" },
            { LocString.ShowOTTWindow, "Zobraziť okno" },
            { LocString.HideOTTWindow,"Skryť okno" },
            { LocString.LyncContact, "Teams call" },
            { LocString.WorkContact, "Práce" },
            { LocString.MobileContact, "Mobilný" },
            { LocString.HomeContact, "Domov" },
            { LocString.OtherContact, "Iný telefón" },
            { LocString.VoicemailContact, "Odkazová schránka" },
            { LocString.FCForward_Off,"No špedícia"},
            { LocString.FCForward_Forward, "Všetky hovory sú presmerované na:" },
            { LocString.FCForward_Simring, "Súčasné zvonenie na:" },

            { LocString.Software_found_header, "Busylight for Microsoft Teams" },
            { LocString.NonInitialized, "Oznámenie Teams sa nedá inicializovať." },
            { LocString.Busylight_Uninstall, "Nekompatibilný softvér Busylight nájdených. Prosím odinštalujte. Proces bude teraz ukončená." },
            { LocString.ErrorDuplicateStart, "Busylight je už spustená." },
            { LocString.ErrorUCOfficeIntegration, "COM interface problem with Microsoft UCOfficeIntegration. Please repair your Microsoft Office or Lync installation with a repair installation and try again." },
            { LocString.FCFound, "FC aplikácia je spustená už. Busylight bude teraz ukončená." },
            { LocString.Busylight_Found, "Spustí sa už softvér Busylight. V tom čase môže byť len jeden Busylight beh. Táto aplikácia Busylight chce byť teraz." },

            { LocString.CallerHistory, "História volajúceho na {0}" },
            { LocString.incoming, "prichádzajúce" },
            { LocString.outgoing, "odchádzajúce" },

            { LocString.ConfigurationError, "Chyba konfigurácie" },
            { LocString.DuplicateHotkey, "Hotkey definícia je duplicitné." },
            { LocString.DuplicateEntry, "Duplicitné konfigurácie." },
            { LocString.UnknownError, "Neznáma chyba." },
            { LocString.ConnectedDevices, "Pripojené zariadenia:" },
            { LocString.ConfigurationChanged, "Modifikované IMClient konfigurácie" },
            { LocString.PleaseRestartIMClient, "Reštartujte aplikáciu IM Client, aby plne funkčný Busylight." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// In the Chinese table, only WindowTitle, SimRing, Forward, NoForward and the two OTT
        /// window texts are in Chinese. Every other entry is English, some with wording slightly
        /// different from the default table, for example in Software_found_header and FCFound.
        /// Check both tables when changing the English text.
        /// </summary>
        private static Dictionary<LocString, string> LocStrings_zh = new Dictionary<LocString, string>
        {
            { LocString.Unknown, "" },
            { LocString.None, "None" },
            { LocString.WindowTitle, "Busylight - 特性" },
            { LocString.SimRing, "同时拨打" },
            { LocString.Forward, "所有来电转接" },
            { LocString.NoForward, "关闭呼叫转接" },
            { LocString.FOTTSearch, "找到" },
            { LocString.FOTTTransfer, "转让" },
            { LocString.ShowOTTWindow, "显示传输窗" },
            { LocString.HideOTTWindow, "隐藏转移窗" },
            { LocString.LyncContact, "Teams call" },
            { LocString.WorkContact, "Work" },
            { LocString.MobileContact, "Mobile" },
            { LocString.HomeContact, "Home" },
            { LocString.OtherContact, "Other number" },
            { LocString.VoicemailContact, "Voicemail" },
            { LocString.FCForward_Off,"No Forwarding"},
            { LocString.FCForward_Forward, "All calls forwarded to:" },
            { LocString.FCForward_Simring, "Simultaneus Ring to:" },

            { LocString.Software_found_header, "Busylight for Microsoft Teams for Business" },
            { LocString.NonInitialized, "Communication to Teams client cannot be initialized." },
            { LocString.Busylight_Uninstall, "Incompatible Busylight software found. Please uninstall. Process will be stopped now." },
            { LocString.ErrorDuplicateStart, "Busylight is already started." },
            { LocString.ErrorUCOfficeIntegration, "COM interface problem with Microsoft UCOfficeIntegration. Please repair your Microsoft Office or Lync installation with a repair installation and try again." },
            { LocString.FCFound, "FC Professional is started already. Busylight will be terminated now." },
            { LocString.Busylight_Found, "A Busylight software is started already. There can be only one Busylight run at the time. This Busylight app will be terminated now." },

            { LocString.CallerHistory, "Caller History for {0}" },
            { LocString.incoming, "incoming" },
            { LocString.outgoing, "outgoing" },

            { LocString.ConfigurationError, "Configuration error" },
            { LocString.DuplicateHotkey, "Hotkey definition is duplicate." },
            { LocString.DuplicateEntry, "Duplicate entry." },
            { LocString.UnknownError, "Unknown error." },
            { LocString.ConnectedDevices, "Connected devices:" },
            { LocString.ConfigurationChanged, "IMClient configuration changed" },
            { LocString.PleaseRestartIMClient, "Please restart IM Client for complete Busylight functionality." },
            { LocString.AccessForbidden, "MS Graph Access Forbidden." }
        };

        /// <summary>
        /// Static fields initialize in the order they are written. This list must stay below
        /// LocStrings_zh and LocStrings_Sk, or it would capture null references instead of the
        /// tables.
        /// </summary>
        private static List<Dictionary<LocString, string>> li = new List<Dictionary<LocString, string>>
        {
            LocStrings_zh,
            LocStrings_Sk
        };
    }

}
