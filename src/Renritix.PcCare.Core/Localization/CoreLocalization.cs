/*
 * Looks up user-visible text by key in a static table of string rows and returns the one for the
 * selected language, which is English, French, Spanish or Haitian Creole. `SetLanguage` reduces
 * whatever code or name it gets to one of four short codes through `Catalog.Normalize`. It keeps
 * that code in a single static field shared by every caller. `T` and `F` pass the field and a key
 * to `Catalog.Get`, which picks a row and a column; `F` then also fills placeholders with
 * `string.Format`. Lookups never need a prior `SetLanguage` call, because the field starts as
 * English and every lookup falls back to the English column or the key itself.
 */
using System;
using System.Collections.Generic;

namespace Renritix.PcCare.Core.Localization;

/// <summary>
/// User-visible strings from non-UI projects, resolved against the current UI language.
/// Row columns: 0=en, 1=fr, 2=es, 3=ht (Haitian Creole).
/// </summary>
public static class CoreLoc
{
    /// <summary>
    /// The language code used by every later `T` and `F` call in the process. It only ever holds a
    /// value returned by `Normalize` ("en", "fr", "es" or "ht"), or its "en" start value. A change
    /// through `SetLanguage` affects all following lookups at once. Text that was already resolved
    /// stays in the old language, because nothing here re-resolves it.
    /// </summary>
    private static string _code = "en";

    /// <summary>
    /// Accepts anything from a short code like "fr" or "es-MX" to a language name like "Spanish" or
    /// "Haitian". Null, empty or unrecognised input is not rejected. It quietly selects English, so
    /// a bad setting shows English text rather than failing.
    /// </summary>
    public static void SetLanguage(string? code)
    {
        // Normalizing here, not at each lookup, keeps `_code` limited to the four codes that have
        // an entry in `Catalog.Index`. For example, `SetLanguage(" FR-ca ")` stores "fr", and a
        // later `T("cat.battery")` then returns "Batterie".
        _code = Catalog.Normalize(code);
    }

    /// <summary>
    /// Returns the text for `key` in the current language with no formatting. A key missing from
    /// the table comes back unchanged, so a typo such as "cat.Battery" shows up on screen as that
    /// literal key instead of throwing. Placeholders in the text, like "{0}", are left as written,
    /// so keys that carry placeholders belong with `F`.
    /// </summary>
    public static string T(string key) => Catalog.Get(_code, key);

    /// <summary>
    /// Resolves the text the same way as `T`, then fills its numbered placeholders from `args`,
    /// formatting with the current culture because no provider is passed. For example, with `_code`
    /// set to "fr", `F("iss.driveFull", "C:", 92)` picks "Le disque {0} est plein à {1} %" and
    /// yields "Le disque C: est plein à 92 %". If the resolved text refers to a placeholder index
    /// beyond the supplied arguments, `string.Format` throws a `FormatException`. A missing key
    /// returns the key itself, which has no placeholders, so it formats to the key.
    /// </summary>
    public static string F(string key, params object?[] args) =>
        string.Format(Catalog.Get(_code, key), args);

    /// <summary>
    /// Nested and private, so the table and the language index can only be reached through
    /// `CoreLoc`'s methods. Its static fields are built on first use of the class. Every lookup
    /// goes through `Get`, and every language code goes through `Normalize`.
    /// </summary>
    private static class Catalog
    {
        /// <summary>
        /// Maps each message key to one row of texts, with the column order set by `Index`. Keys
        /// use ordinal comparison, so they match only with exact case and spelling. Every column of
        /// a row receives the same `F` arguments, so a placeholder number must mean the same value
        /// in every column even when the word order differs. For example, "junk.brCache" puts {0}
        /// and {1} in different positions across the four texts. Entries are added through indexer
        /// syntax, so a key repeated in this initializer silently keeps its last row instead of
        /// throwing. "trb.fastNote" begins with a space, so appending it directly after another
        /// sentence keeps the two apart.
        /// </summary>
        private static readonly Dictionary<string, string[]> Table = new(StringComparer.Ordinal)
        {
            // Health conditions
            ["cond.good"] = new[] { "Good condition", "Bon état", "Buen estado", "Bon eta" },
            ["cond.attention"] = new[] { "Needs attention", "Nécessite de l’attention", "Necesita atención", "Bezwen atansyon" },
            ["cond.poor"] = new[] { "Poor condition", "Mauvais état", "Mal estado", "Move eta" },
            ["cond.critical"] = new[] { "Critical", "Critique", "Crítico", "Kritik" },

            // Categories
            ["cat.storage"] = new[] { "Storage", "Stockage", "Almacenamiento", "Stokaj" },
            ["cat.startup"] = new[] { "Startup", "Démarrage", "Inicio", "Demaraj" },
            ["cat.system"] = new[] { "System", "Système", "Sistema", "Sistèm" },
            ["cat.privacy"] = new[] { "Privacy", "Confidentialité", "Privacidad", "Vi prive" },
            ["cat.drivers"] = new[] { "Drivers", "Pilotes", "Controladores", "Chofè" },
            ["cat.security"] = new[] { "Security", "Sécurité", "Seguridad", "Sekirite" },
            ["cat.wu"] = new[] { "Windows Update", "Windows Update", "Windows Update", "Windows Update" },
            ["cat.disk"] = new[] { "Disk Health", "Santé du disque", "Salud del disco", "Sante disk" },
            ["cat.sysfiles"] = new[] { "System Files", "Fichiers système", "Archivos del sistema", "Fichye sistèm" },
            ["cat.winsec"] = new[] { "Windows Security", "Sécurité Windows", "Seguridad de Windows", "Sekirite Windows" },
            ["cat.battery"] = new[] { "Battery", "Batterie", "Batería", "Batri" },

            // Startup impact
            ["start.high"] = new[] { "High", "Élevé", "Alto", "Wo" },
            ["start.medium"] = new[] { "Medium", "Moyen", "Medio", "Mwayen" },
            ["start.low"] = new[] { "Low", "Faible", "Bajo", "Ba" },
            ["start.notMeasured"] = new[] { "Not measured", "Non mesuré", "No medido", "Pa mezire" },

            // Health check issues
            ["iss.junk"] = new[] {
                "{0} of junk files found — review before cleaning",
                "{0} de fichiers inutiles — examinez avant de nettoyer",
                "{0} de archivos basura — revisa antes de limpiar",
                "{0} fichye inite jwenn — revize anvan netwayaj",
            },
            ["iss.startup"] = new[] {
                "{0} startup item(s) may slow down your PC",
                "{0} élément(s) au démarrage peuvent ralentir le PC",
                "{0} elemento(s) de inicio pueden ralentizar el PC",
                "{0} atik demaraj ka ralanti PC a",
            },
            ["iss.driveFull"] = new[] {
                "Drive {0} is {1}% full",
                "Le disque {0} est plein à {1} %",
                "El disco {0} está al {1}%",
                "Disk {0} plen {1}%",
            },
            ["iss.privacy"] = new[] {
                "{0} privacy item(s) need review",
                "{0} élément(s) de confidentialité à vérifier",
                "{0} elemento(s) de privacidad por revisar",
                "{0} atik vi prive bezwen revizyon",
            },

            // Windows Update check
            ["chk.wuOk"] = new[] { "Update history is available.", "L’historique des mises à jour est disponible.", "El historial de actualizaciones está disponible.", "Istwa mizajou disponib." },
            ["chk.wuLast"] = new[] { "Last recorded hotfix: {0}", "Dernier correctif : {0}", "Último hotfix: {0}", "Dènye hotfix: {0}" },
            ["chk.wuFail"] = new[] { "Could not read update history.", "Impossible de lire l’historique des mises à jour.", "No se pudo leer el historial.", "Pa t ka li istwa mizajou." },

            // Driver check
            ["chk.drvOk"] = new[] { "No problem devices reported.", "Aucun appareil en erreur.", "Sin dispositivos con problemas.", "Pa gen aparèy ak pwoblèm." },
            ["chk.drvBad"] = new[] {
                "{0} device(s) need a driver or are not starting.",
                "{0} appareil(s) ont besoin d’un pilote ou ne démarrent pas.",
                "{0} dispositivo(s) necesitan un controlador o no arrancan.",
                "{0} aparèy bezwen yon chofè oswa yo pa demare.",
            },
            ["chk.drvAct"] = new[] { "Open Drivers and use Windows Update.", "Ouvrez Pilotes et utilisez Windows Update.", "Abre Controladores y usa Windows Update.", "Ouvri Chofè epi itilize Windows Update." },

            // Disk health
            ["chk.diskOk"] = new[] { "Disk reports OK.", "Le disque signale OK.", "El disco informa OK.", "Disk la rapòte OK." },
            ["chk.diskAct"] = new[] { "Back up important files and check the drive.", "Sauvegardez les fichiers importants et vérifiez le disque.", "Haz copia de archivos importantes y revisa el disco.", "Fè kopi fichye enpòtan yo epi tcheke disk la." },

            // SFC log
            ["chk.sfcNone"] = new[] { "No SFC log yet. Run a scan first.", "Pas encore de journal SFC. Analysez d’abord.", "Aún no hay registro SFC. Analiza primero.", "Poko gen jounal SFC. Fè yon scan anvan." },
            ["chk.sfcRun"] = new[] { "Run SFC scan", "Lancer l’analyse SFC", "Ejecutar análisis SFC", "Lanse scan SFC" },
            ["chk.sfcCorrupt"] = new[] { "SFC previously reported corruption.", "SFC a déjà signalé une corruption.", "SFC informó corrupción antes.", "SFC te deja rapòte koripsyon." },
            ["chk.sfcRepair"] = new[] { "Run Windows component repair (DISM) then SFC.", "Lancez la réparation des composants (DISM) puis SFC.", "Ejecuta reparación de componentes (DISM) y luego SFC.", "Lanse reparasyon konpozan (DISM) apre sa SFC." },
            ["chk.sfcGood"] = new[] { "Last SFC log reports no integrity violations.", "Le dernier journal SFC n’indique aucune violation.", "El último registro SFC no reporta violaciones.", "Dènye jounal SFC pa rapòte vyolasyon." },
            ["chk.sfcHint"] = new[] { "Run an SFC scan to verify system file integrity.", "Lancez SFC pour vérifier l’intégrité des fichiers système.", "Ejecuta SFC para verificar la integridad.", "Lanse scan SFC pou verifye entegrite fichye sistèm." },

            // RTP
            ["chk.rtpOn"] = new[] { "Real-time protection is on.", "La protection en temps réel est activée.", "La protección en tiempo real está activa.", "Pwoteksyon an tan reyèl aktive." },
            ["chk.rtpOff"] = new[] { "Real-time protection appears off.", "La protection en temps réel semble désactivée.", "La protección en tiempo real parece apagada.", "Pwoteksyon an tan reyèl sanble etenn." },

            // Storage check
            ["chk.freeOf"] = new[] { "{0} free of {1}", "{0} libres sur {1}", "{0} libres de {1}", "{0} lib sou {1}" },
            ["chk.storageAct"] = new[] { "Review large files and junk.", "Examinez les gros fichiers et les fichiers inutiles.", "Revisa archivos grandes y basura.", "Revize gwo fichye ak fichye inite." },

            // Startup check
            ["chk.startup"] = new[] { "{0} enabled item(s), {1} high-impact.", "{0} élément(s) activé(s), {1} à fort impact.", "{0} elemento(s) activos, {1} de alto impacto.", "{0} atik aktive, {1} gwo enpak." },
            ["chk.startupAct"] = new[] { "Disable unused startup apps.", "Désactivez les apps au démarrage inutiles.", "Desactiva apps de inicio no usadas.", "Dezaktive aplikasyon demaraj ou pa itilize." },

            // Battery check
            ["chk.desktop"] = new[] { "Desktop / no battery reported.", "Bureau / aucune batterie signalée.", "Escritorio / sin batería.", "Bureau / pa gen batri rapòte." },
            ["chk.charge"] = new[] { "Charge remaining: {0}%", "Charge restante : {0} %", "Carga restante: {0}%", "Chaj ki rete: {0}%" },
            ["chk.unavailable"] = new[] { "Status unavailable.", "État indisponible.", "Estado no disponible.", "Eta pa disponib." },

            // Security center
            ["chk.unknownTool"] = new[] { "Unknown system tool.", "Outil système inconnu.", "Herramienta de sistema desconocida.", "Zouti sistèm enkoni." },
            ["sec.rtp"] = new[] { "Real-time protection", "Protection en temps réel", "Protección en tiempo real", "Pwoteksyon an tan reyèl" },
            ["sec.rtpOn"] = new[] { "Microsoft Defender is actively protecting this PC.", "Microsoft Defender protège ce PC.", "Microsoft Defender está protegiendo este PC.", "Microsoft Defender ap pwoteje PC sa a." },
            ["sec.rtpOff"] = new[] { "Real-time protection appears to be off.", "La protection en temps réel semble désactivée.", "La protección en tiempo real parece apagada.", "Pwoteksyon an tan reyèl sanble etenn." },
            ["sec.av"] = new[] { "Antivirus", "Antivirus", "Antivirus", "Antivirus" },
            ["sec.avNone"] = new[] { "No antivirus product is registered with Windows.", "Aucun antivirus n’est enregistré auprès de Windows.", "Ningún antivirus está registrado en Windows.", "Pa gen antivirus anrejistre nan Windows." },
            ["sec.fw"] = new[] { "Firewall", "Pare-feu", "Firewall", "Firewall" },
            ["sec.fwOn"] = new[] { "Windows Firewall is on for the active network profile.", "Le pare-feu Windows est activé pour le profil actif.", "El firewall de Windows está activo en el perfil actual.", "Firewall Windows aktive pou pwofil rezo a." },
            ["sec.fwOff"] = new[] { "Windows Firewall is off for the active network profile.", "Le pare-feu Windows est désactivé pour le profil actif.", "El firewall de Windows está apagado en el perfil actual.", "Firewall Windows etenn pou pwofil rezo a." },
            ["sec.uac"] = new[] { "User Account Control", "Contrôle de compte d’utilisateur", "Control de cuentas de usuario", "Kontwòl kont itilizatè" },
            ["sec.uacOn"] = new[] { "Windows asks before apps make system changes.", "Windows demande avant qu’une app change le système.", "Windows pregunta antes de que las apps cambien el sistema.", "Windows mande anvan aplikasyon chanje sistèm nan." },
            ["sec.uacOff"] = new[] { "UAC is disabled. Windows will not warn before system changes.", "UAC est désactivé. Windows ne préviendra pas avant les modifications système.", "UAC está desactivado. Windows no avisará antes de cambios en el sistema.", "UAC etenn. Windows p ap avèti anvan chanjman sistèm." },
            ["sec.ss"] = new[] { "SmartScreen", "SmartScreen", "SmartScreen", "SmartScreen" },
            ["sec.ssOff"] = new[] { "SmartScreen app and file checks are off.", "Les contrôles SmartScreen sont désactivés.", "Las comprobaciones de SmartScreen están apagadas.", "Tchek SmartScreen pou aplikasyon ak fichye etenn." },
            ["sec.ssOn"] = new[] { "SmartScreen checks apps and files before they run.", "SmartScreen vérifie les apps et fichiers avant exécution.", "SmartScreen revisa apps y archivos antes de ejecutarlos.", "SmartScreen tcheke aplikasyon ak fichye anvan yo kouri." },
            ["sec.upd"] = new[] { "Security updates", "Mises à jour de sécurité", "Actualizaciones de seguridad", "Mizajou sekirite" },
            ["sec.updNone"] = new[] { "No update history found.", "Aucun historique de mises à jour.", "No hay historial de actualizaciones.", "Pa jwenn istwa mizajou." },
            ["sec.updOld"] = new[] { "Last installed update was {0} days ago. Check Windows Update.", "Dernière mise à jour il y a {0} jours. Vérifiez Windows Update.", "La última actualización fue hace {0} días. Revisa Windows Update.", "Dènye mizajou te {0} jou de sa. Tcheke Windows Update." },
            ["sec.updOk"] = new[] { "Last installed update: {0}.", "Dernière mise à jour : {0}.", "Última actualización: {0}.", "Dènye mizajou: {0}." },
            ["sec.unavailable"] = new[] { "Status unavailable on this PC.", "État indisponible sur ce PC.", "Estado no disponible en este PC.", "Eta pa disponib sou PC sa a." },

            // Browser clean block
            ["br.close"] = new[] {
                "Close {0} first. Browser cache, cookies, and history stay locked while those apps are open.",
                "Fermez d’abord {0}. Le cache, les cookies et l’historique restent verrouillés tant que ces apps sont ouvertes.",
                "Cierra primero {0}. Caché, cookies e historial quedan bloqueados mientras esas apps están abiertas.",
                "Fèmen {0} anvan. Kach, cookies ak istwa rete fèmen pandan aplikasyon sa yo ouvri.",
            },

            // Repair topic names (detail lines)
            ["rp.sfcScan"] = new[] { "Windows System Files — Scan", "Fichiers système Windows — Analyse", "Archivos del sistema — Análisis", "Fichye sistèm Windows — Scan" },
            ["rp.sfcScanD"] = new[] { "Runs SFC /verifyonly. Windows checks protected system files against its component store and reports corruption. Nothing is changed.", "Exécute SFC /verifyonly. Windows compare les fichiers système protégés à son magasin de composants et signale les corruptions. Rien n’est modifié.", "Ejecuta SFC /verifyonly. Windows compara los archivos protegidos del sistema con su almacén de componentes e informa de daños. No se cambia nada.", "Kouri SFC /verifyonly. Windows konpare fichye sistèm pwoteje yo ak depo konpozan li epi li di si gen domaj. Anyen pa chanje." },
            ["rp.sfcFix"] = new[] { "Windows System Files — Repair", "Fichiers système Windows — Réparation", "Archivos del sistema — Reparación", "Fichye sistèm Windows — Reparasyon" },
            ["rp.sfcFixD"] = new[] { "Runs SFC /scannow. Windows repairs corrupted protected system files. This can take several minutes.", "Exécute SFC /scannow. Windows répare les fichiers protégés. Cela peut prendre plusieurs minutes.", "Ejecuta SFC /scannow. Windows repara archivos protegidos. Puede tardar minutos.", "Kouri SFC /scannow. Windows repare fichye pwoteje. Sa ka pran plizyè minit." },
            ["rp.dismCheck"] = new[] { "Windows Image — Check", "Image Windows — Contrôle", "Imagen de Windows — Comprobación", "Imaj Windows — Tchek" },
            ["rp.dismCheckD"] = new[] { "Runs DISM /CheckHealth. A fast check that reports whether the Windows image was flagged as corrupted. Nothing is changed.", "Exécute DISM /CheckHealth. Contrôle rapide qui indique si l’image Windows a été signalée comme corrompue. Rien n’est modifié.", "Ejecuta DISM /CheckHealth. Comprobación rápida que indica si la imagen de Windows se marcó como dañada. No se cambia nada.", "Kouri DISM /CheckHealth. Tchek rapid ki di si imaj Windows la te make kòm domaje. Anyen pa chanje." },
            ["rp.dismScan"] = new[] { "Windows Image — Scan", "Image Windows — Analyse", "Imagen de Windows — Análisis", "Imaj Windows — Scan" },
            ["rp.dismScanD"] = new[] { "Runs DISM /ScanHealth. A deeper scan of the component store. Nothing is changed. This can take 5–10 minutes.", "Exécute DISM /ScanHealth. Analyse plus profonde du magasin de composants. Rien n’est modifié. Cela peut prendre 5–10 minutes.", "Ejecuta DISM /ScanHealth. Análisis más profundo del almacén de componentes. No se cambia nada. Puede tardar 5–10 minutos.", "Kouri DISM /ScanHealth. Analiz pi fon nan depo konpozan yo. Anyen pa chanje. Sa ka pran 5–10 minit." },
            ["rp.dismFix"] = new[] { "Windows Image — Repair", "Image Windows — Réparation", "Imagen de Windows — Reparación", "Imaj Windows — Reparasyon" },
            ["rp.dismFixD"] = new[] { "Runs DISM /RestoreHealth. Windows may download clean components from Windows Update. This can take 10–20 minutes.", "Exécute DISM /RestoreHealth. Windows peut télécharger des composants sains depuis Windows Update. Cela peut prendre 10–20 minutes.", "Ejecuta DISM /RestoreHealth. Windows puede descargar componentes limpios desde Windows Update. Puede tardar 10–20 minutos.", "Kouri DISM /RestoreHealth. Windows ka telechaje konpozan ki an bon eta sou Windows Update. Sa ka pran 10–20 minit." },
            ["rp.wu"] = new[] { "Windows Update — Diagnose", "Windows Update — Diagnostic", "Windows Update — Diagnóstico", "Windows Update — Dyagnostik" },
            ["rp.wuD"] = new[] { "Restarts Windows Update services and clears the download queue state. Installed updates are not touched.", "Redémarre les services Windows Update et vide la file. Les mises à jour installées restent.", "Reinicia servicios de Windows Update y limpia la cola. Las instaladas no se tocan.", "Redemare sèvis Windows Update epi vide ke a. Mizajou enstale yo pa manyen." },
            ["rp.net"] = new[] { "Network — Reset", "Réseau — Réinitialisation", "Red — Restablecer", "Rezo — Reyinisyalize" },
            ["rp.netD"] = new[] { "Resets Winsock and the TCP/IP stack and clears the DNS cache. A restart is required afterwards. Wi-Fi passwords are kept.", "Réinitialise Winsock et TCP/IP et vide le DNS. Un redémarrage est requis. Les mots de passe Wi-Fi restent.", "Restablece Winsock y TCP/IP y vacía DNS. Se requiere reinicio. Las contraseñas Wi-Fi se quedan.", "Reyinisyalize Winsock ak TCP/IP epi vide kach DNS. Fòk redemare apre. Modpas Wi-Fi yo rete." },
            ["rp.dns"] = new[] { "DNS — Clear cache", "DNS — Vider le cache", "DNS — Vaciar caché", "DNS — Vide kach" },
            ["rp.dnsD"] = new[] { "Runs ipconfig /flushdns. Windows forgets cached DNS answers so fresh lookups happen. Safe and instant.", "Exécute ipconfig /flushdns. Windows oublie les réponses DNS en cache. Sûr et instantané.", "Ejecuta ipconfig /flushdns. Windows olvida respuestas DNS. Seguro e inmediato.", "Kouri ipconfig /flushdns. Windows bliye repons DNS nan kach. San danje e imedya." },
            ["rp.svc"] = new[] { "Windows Services — Diagnose", "Services Windows — Diagnostic", "Servicios de Windows — Diagnóstico", "Sèvis Windows — Dyagnostik" },
            ["rp.svcD"] = new[] { "Checks the status of key Windows services. Read-only — nothing is changed.", "Vérifie l’état des services Windows clés. Lecture seule — rien n’est modifié.", "Comprueba el estado de los servicios clave de Windows. Solo lectura — no se cambia nada.", "Tcheke eta sèvis Windows kle yo. Lekti sèlman — anyen pa chanje." },
            ["rp.wmi"] = new[] { "System Components — Check", "Composants système — Contrôle", "Componentes del sistema — Comprobación", "Konpozan sistèm — Tchek" },
            ["rp.wmiD"] = new[] { "Verifies the WMI repository (winmgmt /verifyrepository). Components are checked, not modified.", "Vérifie le dépôt WMI. Les composants sont contrôlés, pas modifiés.", "Verifica el repositorio WMI. Se comprueba, no se modifica.", "Verifye depo WMI. Konpozan yo tcheke, yo pa modifye." },
            ["rp.trb"] = new[] { "Windows Update — Troubleshooter", "Windows Update — Utilitaire de résolution", "Windows Update — Solucionador", "Windows Update — Depanaj" },
            ["rp.trbD"] = new[] { "Opens the built-in Windows troubleshooters in Settings. Windows guides you through its own repair steps.", "Ouvre les utilitaires de résolution des problèmes intégrés dans Paramètres. Windows vous guide dans ses propres étapes de réparation.", "Abre los solucionadores de problemas integrados en Configuración. Windows te guía por sus propios pasos de reparación.", "Ouvri zouti depanaj Windows nan Paramèt. Windows gide etap yo." },

            // Repair frame titles (sub)
            ["rp.scan"] = new[] { "Scan", "Analyser", "Analizar", "Scan" },
            ["rp.repair"] = new[] { "Repair", "Réparer", "Reparar", "Repare" },
            ["rp.check"] = new[] { "Check", "Contrôler", "Comprobar", "Tcheke" },
            ["rp.diagnose"] = new[] { "Diagnose", "Diagnostiquer", "Diagnosticar", "Dyagnostike" },
            ["rp.reset"] = new[] { "Reset", "Réinitialiser", "Restablecer", "Reyinisyalize" },
            ["rp.clear"] = new[] { "Clear", "Vider", "Vaciar", "Vide" },
            ["rp.open"] = new[] { "Open", "Ouvrir", "Abrir", "Ouvri" },

            // Cleaner — junk targets
            ["junk.winTemp"] = new[] { "Windows temporary files", "Fichiers temporaires Windows", "Archivos temporales de Windows", "Fichye tanporè Windows" },
            ["junk.wuCache"] = new[] { "Windows Update cache", "Cache Windows Update", "Caché de Windows Update", "Kach Windows Update" },
            ["junk.browser"] = new[] { "Browser cache", "Cache navigateur", "Caché del navegador", "Kach navigatè" },
            ["junk.recycle"] = new[] { "Recycle Bin", "Corbeille", "Papelera", "Korèy" },
            ["junk.recycleCat"] = new[] { "Recycle bin", "Corbeille", "Papelera", "Korèy" },
            ["junk.recycleReason"] = new[] { "User-deleted files. Emptying is reversible only until this step.", "Fichiers que vous avez supprimés. Vider n’est réversible que jusqu’à cette étape.", "Archivos que eliminaste. Vaciar solo se puede deshacer hasta este paso.", "Fichye ou te efase. Vide a ka defè jiskaske etap sa a sèlman." },
            ["junk.thumbs"] = new[] { "Thumbnail cache", "Cache des miniatures", "Caché de miniaturas", "Kach minyati" },
            ["junk.dumps"] = new[] { "Crash dumps", "Vidages sur incident", "Volcados de error", "Dump kriz" },
            ["junk.logs"] = new[] { "Logs", "Journaux", "Registros", "Jounal" },
            ["junk.appCaches"] = new[] { "Application caches", "Caches d’applications", "Cachés de aplicaciones", "Kach aplikasyon" },
            ["junk.delivery"] = new[] { "Delivery Optimization", "Optimisation de la distribution", "Optimización de entrega", "Optimization livrezon" },
            ["junk.userTemp"] = new[] { "User TEMP", "TEMP utilisateur", "TEMP de usuario", "TEMP itilizatè" },
            ["junk.userTempR"] = new[] { "Current user temporary files.", "Fichiers temporaires de l’utilisateur actuel.", "Archivos temporales del usuario actual.", "Fichye tanporè itilizatè aktyèl la." },
            ["junk.localTemp"] = new[] { "Local AppData Temp", "Temp AppData local", "Temp de AppData local", "Temp AppData lokal" },
            ["junk.localTempR"] = new[] { "Per-user application temporary files.", "Fichiers temporaires des applications de l’utilisateur.", "Archivos temporales de aplicaciones del usuario.", "Fichye tanporè aplikasyon itilizatè a." },
            ["junk.winTempFolder"] = new[] { "Windows Temp", "Temp Windows", "Temp de Windows", "Temp Windows" },
            ["junk.winTempFolderR"] = new[] { "System temporary folder. Caution — some files need administrator.", "Dossier temporaire système. Attention — certains fichiers demandent l’administrateur.", "Carpeta temporal del sistema. Precaución: algunos archivos piden administrador.", "Dosye tanporè sistèm. Atansyon — kèk fichye bezwen administratè." },
            ["junk.tmp"] = new[] { "TMP", "TMP", "TMP", "TMP" },
            ["junk.tmpR"] = new[] { "TMP environment folder.", "Dossier de la variable TMP.", "Carpeta de la variable TMP.", "Dosye varyab TMP." },
            ["junk.wuDl"] = new[] { "Windows Update download cache", "Cache de téléchargement Windows Update", "Caché de descarga de Windows Update", "Kach telechajman Windows Update" },
            ["junk.wuDlR"] = new[] { "Cached update packages. Windows can download them again. Caution — requires administrator.", "Paquets mis en cache. Windows peut les retélécharger. Attention — administrateur requis.", "Paquetes en caché. Windows puede volver a descargarlos. Precaución: requiere administrador.", "Pakè mizajou nan kach. Windows ka telechaje yo ankò. Atansyon — bezwen administratè." },
            ["junk.inet"] = new[] { "Internet cache", "Cache Internet", "Caché de Internet", "Kach Entènèt" },
            ["junk.inetR"] = new[] { "Legacy Windows internet cache.", "Ancien cache Internet de Windows.", "Caché de Internet heredado de Windows.", "Ansyen kach Entènèt Windows." },
            ["junk.font"] = new[] { "Font cache", "Cache des polices", "Caché de fuentes", "Kach font" },
            ["junk.fontR"] = new[] { "Regenerable font cache. Caution.", "Cache de polices régénérable. Attention.", "Caché de fuentes regenerable. Precaución.", "Kach font ki ka rebati. Atansyon." },
            ["junk.opera"] = new[] { "Opera cache", "Cache Opera", "Caché de Opera", "Kach Opera" },
            ["junk.operaR"] = new[] { "Opera HTTP cache only.", "Cache HTTP d’Opera uniquement.", "Solo caché HTTP de Opera.", "Kach HTTP Opera sèlman." },
            ["junk.operaGx"] = new[] { "Opera GX cache", "Cache Opera GX", "Caché de Opera GX", "Kach Opera GX" },
            ["junk.operaGxR"] = new[] { "Opera GX HTTP cache only.", "Cache HTTP d’Opera GX uniquement.", "Solo caché HTTP de Opera GX.", "Kach HTTP Opera GX sèlman." },
            ["junk.ffCache"] = new[] { "Firefox cache ({0})", "Cache Firefox ({0})", "Caché de Firefox ({0})", "Kach Firefox ({0})" },
            ["junk.ffCacheR"] = new[] { "Firefox network cache. Passwords and bookmarks are never touched.", "Cache réseau Firefox. Mots de passe et favoris restent.", "Caché de red de Firefox. Contraseñas y marcadores no se tocan.", "Kach rezo Firefox. Modpas ak favori yo pa janm manyen." },
            ["junk.brCache"] = new[] { "{0} cache ({1})", "Cache {0} ({1})", "Caché de {0} ({1})", "Kach {0} ({1})" },
            ["junk.brCacheR"] = new[] { "{0} HTTP cache only.", "Cache HTTP de {0} uniquement.", "Solo caché HTTP de {0}.", "Kach HTTP {0} sèlman." },
            ["junk.brCode"] = new[] { "{0} code cache ({1})", "Cache de code {0} ({1})", "Caché de código de {0} ({1})", "Kach kòd {0} ({1})" },
            ["junk.brCodeR"] = new[] { "{0} compiled script cache.", "Cache de scripts compilés de {0}.", "Caché de scripts compilados de {0}.", "Kach script konpile {0}." },
            ["junk.brGpu"] = new[] { "{0} GPU cache ({1})", "Cache GPU {0} ({1})", "Caché GPU de {0} ({1})", "Kach GPU {0} ({1})" },
            ["junk.brGpuR"] = new[] { "{0} GPU cache.", "Cache GPU de {0}.", "Caché GPU de {0}.", "Kach GPU {0}." },
            ["junk.thumb"] = new[] { "Explorer thumbnail cache", "Cache des miniatures Explorer", "Caché de miniaturas de Explorer", "Kach minyati Explorer" },
            ["junk.thumbR"] = new[] { "Windows can rebuild thumbnails on demand.", "Windows peut reconstruire les miniatures à la demande.", "Windows puede reconstruir las miniaturas.", "Windows ka rebati minyati yo lè yo bezwen." },
            ["junk.icon"] = new[] { "Explorer icon cache", "Cache des icônes Explorer", "Caché de iconos de Explorer", "Kach ikòn Explorer" },
            ["junk.iconR"] = new[] { "Windows can rebuild icon caches.", "Windows peut reconstruire le cache des icônes.", "Windows puede reconstruir el caché de iconos.", "Windows ka rebati kach ikòn yo." },
            ["junk.userDump"] = new[] { "User crash dumps", "Vidages utilisateur", "Volcados del usuario", "Dump kriz itilizatè" },
            ["junk.userDumpR"] = new[] { "Application crash dumps for the current user.", "Vidages d’applications de l’utilisateur actuel.", "Volcados de aplicaciones del usuario actual.", "Dump kriz aplikasyon pou itilizatè aktyèl la." },
            ["junk.wer"] = new[] { "Windows error reports", "Rapports d’erreurs Windows", "Informes de error de Windows", "Rapò erè Windows" },
            ["junk.werR"] = new[] { "Archived Windows Error Reporting files.", "Fichiers WER archivés.", "Archivos archivados de WER.", "Fichye WER ki achive." },
            ["junk.minidump"] = new[] { "Minidump folder", "Dossier minidump", "Carpeta minidump", "Dosye minidump" },
            ["junk.minidumpR"] = new[] { "Kernel minidumps. Caution — useful after a crash.", "Minidumps du noyau. Attention — utiles après un plantage.", "Minidumps del kernel. Precaución: útiles tras un fallo.", "Minidump nwayo. Atansyon — itil apre yon kriz." },
            ["junk.cbs"] = new[] { "CBS logs", "Journaux CBS", "Registros CBS", "Jounal CBS" },
            ["junk.cbsR"] = new[] { "Component-Based Servicing logs. Keep if you are debugging SFC/DISM.", "Journaux CBS. Gardez-les si vous déboguez SFC/DISM.", "Registros CBS. Consérvalos si depuras SFC/DISM.", "Jounal CBS. Kenbe yo si w ap debug SFC/DISM." },
            ["junk.dism"] = new[] { "DISM logs", "Journaux DISM", "Registros DISM", "Jounal DISM" },
            ["junk.dismR"] = new[] { "DISM operation logs.", "Journaux d’opérations DISM.", "Registros de operaciones DISM.", "Jounal operasyon DISM." },
            ["junk.d3d"] = new[] { "Direct3D shader cache", "Cache de shaders Direct3D", "Caché de sombreadores Direct3D", "Kach shader Direct3D" },
            ["junk.d3dR"] = new[] { "Rebuilt by games and apps.", "Reconstruit par les jeux et apps.", "Lo reconstruyen juegos y apps.", "Jwèt ak aplikasyon rebati l." },
            ["junk.nvdx"] = new[] { "NVIDIA DX cache", "Cache DX NVIDIA", "Caché DX de NVIDIA", "Kach DX NVIDIA" },
            ["junk.nvdxR"] = new[] { "GPU shader cache.", "Cache de shaders GPU.", "Caché de sombreadores GPU.", "Kach shader GPU." },
            ["junk.nvgl"] = new[] { "NVIDIA GL cache", "Cache GL NVIDIA", "Caché GL de NVIDIA", "Kach GL NVIDIA" },
            ["junk.nvglR"] = new[] { "OpenGL shader cache.", "Cache de shaders OpenGL.", "Caché de sombreadores OpenGL.", "Kach shader OpenGL." },
            ["junk.discord"] = new[] { "Discord cache", "Cache Discord", "Caché de Discord", "Kach Discord" },
            ["junk.discordR"] = new[] { "Discord application cache.", "Cache de l’application Discord.", "Caché de la aplicación Discord.", "Kach aplikasyon Discord." },
            ["junk.teams"] = new[] { "Teams cache", "Cache Teams", "Caché de Teams", "Kach Teams" },
            ["junk.teamsR"] = new[] { "Microsoft Teams cache.", "Cache Microsoft Teams.", "Caché de Microsoft Teams.", "Kach Microsoft Teams." },
            ["junk.vscode"] = new[] { "VS Code cache", "Cache VS Code", "Caché de VS Code", "Kach VS Code" },
            ["junk.vscodeR"] = new[] { "VS Code HTTP cache.", "Cache HTTP de VS Code.", "Caché HTTP de VS Code.", "Kach HTTP VS Code." },
            ["junk.do"] = new[] { "Delivery Optimization cache", "Cache Optimisation de la distribution", "Caché de Optimización de entrega", "Kach Optimization livrezon" },
            ["junk.doR"] = new[] { "Windows update sharing cache. Caution.", "Cache de partage des mises à jour. Attention.", "Caché de uso compartido de actualizaciones. Precaución.", "Kach pataj mizajou Windows. Atansyon." },

            // Scan progress
            ["junk.checking"] = new[] { "Checking recycle bin", "Vérification de la corbeille", "Comprobando la papelera", "Ap tcheke korèy la" },
            ["junk.checkingCat"] = new[] { "Checking {0}", "Vérification : {0}", "Comprobando {0}", "Ap tcheke {0}" },

            // Privacy categories & notes
            ["priv.cache"] = new[] { "Cache", "Cache", "Caché", "Kach" },
            ["priv.cookies"] = new[] { "Cookies", "Cookies", "Cookies", "Cookies" },
            ["priv.history"] = new[] { "History", "Historique", "Historial", "Istwa" },
            ["priv.downloads"] = new[] { "Downloads history", "Historique des téléchargements", "Historial de descargas", "Istwa telechajman" },
            ["priv.cacheNote"] = new[] { "Safe cache files. Passwords are never selected.", "Fichiers cache sûrs. Les mots de passe ne sont jamais sélectionnés.", "Archivos de caché seguros. Las contraseñas nunca se seleccionan.", "Fichye kach an sekirite. Modpas yo pa janm chwazi." },
            ["priv.cookieNote"] = new[] { "Signing out of websites. Passwords stay untouched.", "Déconnexion des sites. Les mots de passe restent.", "Cierra sesión en sitios. Las contraseñas no se tocan.", "Dekonekte sit yo. Modpas yo rete." },
            ["priv.histNote"] = new[] { "Browsing history only.", "Historique de navigation uniquement.", "Solo historial de navegación.", "Istwa navigasyon sèlman." },
            ["priv.dlNote"] = new[] { "Stored in the history database. Same file as history.", "Dans la base d’historique. Même fichier que l’historique.", "En la base del historial. El mismo archivo.", "Nan baz istwa a. Menm fichye ak istwa a." },
            ["priv.ffCache"] = new[] { "Firefox cache only.", "Cache Firefox uniquement.", "Solo caché de Firefox.", "Kach Firefox sèlman." },
            ["priv.ffCookie"] = new[] { "Website cookies. You will be signed out.", "Cookies de sites. Vous serez déconnecté.", "Cookies de sitios. Se cerrará la sesión.", "Cookies sit yo. Ou pral dekonekte." },
            ["priv.ffPlaces"] = new[] { "Firefox stores bookmarks and history together. RENRITIX will not delete this file.", "Firefox stocke favoris et historique ensemble. RENRITIX ne supprimera pas ce fichier.", "Firefox guarda marcadores e historial juntos. RENRITIX no borrará este archivo.", "Firefox kenbe favori ak istwa ansanm. RENRITIX p ap efase fichye sa a." },

            // Driver issues & scan
            ["drv.older"] = new[] { "Older driver", "Pilote ancien", "Controlador antiguo", "Chofè ansyen" },
            ["drv.ok"] = new[] { "OK", "OK", "OK", "OK" },
            ["drv.unsigned"] = new[] { "Unsigned", "Non signé", "Sin firma", "Pa siyen" },
            ["drv.unknownDev"] = new[] { "Unknown device", "Appareil inconnu", "Dispositivo desconocido", "Aparèy enkoni" },
            ["drv.other"] = new[] { "Other", "Autre", "Otro", "Lòt" },
            ["drv.unknown"] = new[] { "Unknown", "Inconnu", "Desconocido", "Enkoni" },
            ["drv.noteProblem"] = new[] {
                "Windows reports a problem. Use Windows Update or Device Manager — Renritix does not install third-party driver packs.",
                "Windows signale un problème. Utilisez Windows Update ou le Gestionnaire de périphériques — Renritix n’installe pas de packs tiers.",
                "Windows informa un problema. Usa Windows Update o el Administrador de dispositivos — Renritix no instala paquetes de terceros.",
                "Windows rapòte yon pwoblèm. Itilize Windows Update oswa Jesyonè aparèy — Renritix pa enstale pakè chofè twazyèm pati.",
            },
            ["drv.noteUnsigned"] = new[] { "This driver is not digitally signed.", "Ce pilote n’est pas signé numériquement.", "Este controlador no está firmado digitalmente.", "Chofè sa a pa siyen dijitalman." },
            ["drv.noteOld"] = new[] {
                "Last published {0}. Check Windows Update or the vendor; age alone does not mean a newer driver exists.",
                "Dernière publication : {0}. Vérifiez Windows Update ou l’éditeur ; l’âge seul ne prouve pas qu’il existe un plus récent.",
                "Última publicación: {0}. Revisa Windows Update o el fabricante; la edad sola no significa que exista uno más nuevo.",
                "Dènye piblikasyon {0}. Tcheke Windows Update oswa vandè a; laj pou kont li pa vle di gen yon chofè pi nouvo.",
            },
            ["drv.noteOk"] = new[] { "Windows reports this device as working.", "Windows signale que cet appareil fonctionne.", "Windows informa que este dispositivo funciona.", "Windows rapòte aparèy sa a ap mache." },

            // Driver code descriptions (Windows ConfigManagerErrorCode)
            ["drv.working"] = new[] { "Working", "Fonctionne", "Funciona", "Ap mache" },
            ["drv.e1"] = new[] { "Not configured correctly", "Mal configuré", "No configurado correctamente", "Pa konfigire kòrèkteman" },
            ["drv.e10"] = new[] { "Cannot start", "Impossible de démarrer", "No puede iniciar", "Pa ka demare" },
            ["drv.e14"] = new[] { "Needs resources", "Manque de ressources", "Necesita recursos", "Bezwen resous" },
            ["drv.e18"] = new[] { "Reinstall the driver", "Réinstallez le pilote", "Reinstala el controlador", "Reenstale chofè a" },
            ["drv.e22"] = new[] { "Disabled", "Désactivé", "Deshabilitado", "Dezaktive" },
            ["drv.e24"] = new[] { "Not present", "Absent", "No presente", "Pa prezan" },
            ["drv.e28"] = new[] { "No driver installed", "Aucun pilote installé", "Sin controlador", "Pa gen chofè enstale" },
            ["drv.e31"] = new[] { "Not working properly", "Ne fonctionne pas correctement", "No funciona bien", "Pa mache byen" },
            ["drv.e43"] = new[] { "Windows stopped this device", "Windows a arrêté cet appareil", "Windows detuvo este dispositivo", "Windows te sispann aparèy sa a" },
            ["drv.e45"] = new[] { "Not connected", "Non connecté", "No conectado", "Pa konekte" },
            ["drv.e48"] = new[] { "Windows cannot start this hardware", "Windows ne peut pas démarrer ce matériel", "Windows no puede iniciar este hardware", "Windows pa ka demare pyès sa a" },
            ["drv.errorN"] = new[] { "Error {0}", "Erreur {0}", "Error {0}", "Erè {0}" },
            ["drv.dateUnknown"] = new[] { "Unknown date", "Date inconnue", "Fecha desconocida", "Dat enkoni" },
            ["drv.yes"] = new[] { "Yes", "Oui", "Sí", "Wi" },
            ["drv.no"] = new[] { "No", "Non", "No", "Non" },

            // Driver / Windows Update views
            ["drv.unknownAction"] = new[] { "Unknown driver action.", "Action pilote inconnue.", "Acción de controlador desconocida.", "Aksyon chofè enkoni." },
            ["drv.pnputilFail"] = new[] { "Could not start pnputil.", "Impossible de lancer pnputil.", "No se pudo iniciar pnputil.", "Pa t ka lanse pnputil." },
            ["drv.hwScan"] = new[] { "Hardware scan requested.", "Analyse matérielle demandée.", "Se solicitó el análisis de hardware.", "Scan pyès te mande." },
            ["drv.opened"] = new[] { "Opened {0}", "Ouvert : {0}", "Abierto: {0}", "Ouvri {0}" },
            ["drv.openedWu"] = new[] { "Opened Windows Update.", "Windows Update ouvert.", "Se abrió Windows Update.", "Windows Update ouvri." },

            // Schedule
            ["sch.none"] = new[] { "No schedule.", "Aucun planning.", "Sin programación.", "Pa gen orè." },
            ["sch.detail"] = new[] {
                "SAFE junk cleanup is scheduled ({0} at {1}).",
                "Le nettoyage SÛR est planifié ({0} à {1}).",
                "La limpieza SEGURA está programada ({0} a las {1}).",
                "Netwayaj SAFE pwograme ({0} a {1}).",
            },
            ["sch.readFail"] = new[] { "Could not read Task Scheduler.", "Impossible de lire le Planificateur de tâches.", "No se pudo leer el Programador de tareas.", "Pa t ka li Planifikatè travay." },
            ["sch.noExe"] = new[] { "Renritix executable path is unknown.", "Le chemin de l’exécutable Renritix est inconnu.", "Se desconoce la ruta del ejecutable de Renritix.", "Chemen ekzekitab Renritix a enkoni." },
            ["sch.removed"] = new[] { "Scheduled cleanup was removed.", "Le nettoyage planifié a été retiré.", "Se quitó la limpieza programada.", "Netwayaj pwograme a te retire." },
            ["sch.fail"] = new[] { "Could not start schtasks.", "Impossible de lancer schtasks.", "No se pudo iniciar schtasks.", "Pa t ka lanse schtasks." },

            // Disk health
            ["disk.unknown"] = new[] { "Unknown", "Inconnu", "Desconocido", "Enkoni" },
            ["disk.unknownDrive"] = new[] { "Unknown drive", "Disque inconnu", "Disco desconocido", "Disk enkoni" },
            ["disk.healthy"] = new[] { "Healthy", "Sain", "Correcto", "An sante" },
            ["disk.warning"] = new[] { "Warning", "Avertissement", "Advertencia", "Avètisman" },
            ["disk.unhealthy"] = new[] { "Unhealthy", "Défectueux", "En mal estado", "Pa an sante" },
            ["disk.notReported"] = new[] { "Not reported", "Non signalé", "No informado", "Pa rapòte" },
            ["disk.usedPct"] = new[] { "{0}% used", "{0} % utilisés", "{0}% usados", "{0}% itilize" },
            ["disk.noDisks"] = new[] {
                "No physical disks returned by the storage provider.",
                "Aucun disque physique renvoyé par le fournisseur de stockage.",
                "El proveedor de almacenamiento no devolvió discos físicos.",
                "Founisè stokaj la pa retounen okenn disk fizik.",
            },
            ["wu.today"] = new[] { "Today, {0}", "Aujourd’hui, {0}", "Hoy, {0}", "Jodi a, {0}" },
            ["wu.never"] = new[] { "Never checked", "Jamais vérifié", "Nunca comprobado", "Pa t janm tcheke" },
            ["hist.today"] = new[] { "Today, {0}", "Aujourd’hui, {0}", "Hoy, {0}", "Jodi a, {0}" },
            ["hist.yesterday"] = new[] { "Yesterday, {0}", "Hier, {0}", "Ayer, {0}", "Yè, {0}" },
            ["hist.noIssues"] = new[] { "No issues found", "Aucun problème", "Sin problemas", "Pa jwenn pwoblèm" },
            ["hist.issues1"] = new[] { "{0} issue found", "{0} problème trouvé", "{0} problema encontrado", "{0} pwoblèm jwenn" },
            ["hist.issuesN"] = new[] { "{0} issues found", "{0} problèmes trouvés", "{0} problemas encontrados", "{0} pwoblèm jwenn" },

            // Windows services
            ["svc.notFound"] = new[] { "Not found", "Introuvable", "No encontrado", "Pa jwenn" },

            // Admin toolkit / troubleshooter
            ["trb.unknown"] = new[] { "Unknown action.", "Action inconnue.", "Acción desconocida.", "Aksyon enkoni." },
            ["trb.unknownFix"] = new[] { "No repair is mapped for this topic.", "Aucune réparation n’est associée à ce sujet.", "No hay reparación asignada a este tema.", "Pa gen reparasyon pou sijè sa a." },

            // BSOD / unexpected shutdown
            ["trb.bsod"] = new[] { "Blue Screen", "Écran bleu", "Pantalla azul", "Ekran ble" },
            ["trb.bsodSum"] = new[] { "Crash dumps", "Vidages sur incident", "Volcados de error", "Dump kriz" },
            ["trb.bsodOk"] = new[] { "No recent blue-screen dumps found.", "Aucun vidage d’écran bleu récent.", "No hay volcados recientes de pantalla azul.", "Pa jwenn dump ekran ble resan." },
            ["trb.bsodBad"] = new[] { "Windows recorded crash dumps or unexpected shutdowns.", "Windows a enregistré des vidages ou des arrêts inattendus.", "Windows registró volcados o apagados inesperados.", "Windows anrejistre dump kriz oswa fèmen inatandi." },
            ["trb.bsodNone"] = new[] {
                "No minidumps or BugCheck events in the recent System log.",
                "Aucun minidump ni événement BugCheck dans le journal Système récent.",
                "No hay minidumps ni eventos BugCheck en el registro reciente.",
                "Pa gen minidump ni evènman BugCheck nan jounal Sistèm resan.",
            },
            ["trb.bsodDumps"] = new[] { "{0} minidump file(s) in Windows\\Minidump.", "{0} fichier(s) minidump dans Windows\\Minidump.", "{0} archivo(s) minidump en Windows\\Minidump.", "{0} fichye minidump nan Windows\\Minidump." },
            ["trb.bsodNewest"] = new[] { "Newest dump: {0}.", "Vidage le plus récent : {0}.", "Volcado más reciente: {0}.", "Dènye dump: {0}." },
            ["trb.bsodFull"] = new[] { "Full memory dump present ({0}).", "Vidage mémoire complet présent ({0}).", "Hay un volcado de memoria completo ({0}).", "Dump memwa konplè prezan ({0})." },
            ["trb.bsodBug"] = new[] { "Bugcheck event: {0}", "Événement bugcheck : {0}", "Evento de bugcheck: {0}", "Evènman bugcheck: {0}" },
            ["trb.bsodShut"] = new[] { "Unexpected shutdown: {0}", "Arrêt inattendu : {0}", "Apagado inesperado: {0}", "Fèmen inatandi: {0}" },
            ["trb.bsodAct"] = new[] {
                "Fix turns off Fast Startup, checks Windows Update, then runs DISM and SFC if you are administrator. System32 is never deleted.",
                "La réparation désactive le Démarrage rapide, vérifie Windows Update, puis lance DISM et SFC si vous êtes administrateur. System32 n’est jamais supprimé.",
                "La reparación apaga el Inicio rápido, revisa Windows Update y ejecuta DISM y SFC si eres administrador. System32 nunca se borra.",
                "Reparasyon an etenn Demaraj rapid, tcheke Windows Update, apre sa lanse DISM ak SFC si ou administratè. System32 pa janm efase.",
            },
            ["trb.openDumps"] = new[] { "Open dump folder", "Ouvrir le dossier des vidages", "Abrir carpeta de volcados", "Ouvri dosye dump" },
            ["trb.openRel"] = new[] { "Open Reliability Monitor", "Ouvrir le Moniteur de fiabilité", "Abrir el Monitor de confiabilidad", "Ouvri Monitè fyab" },
            ["trb.fixCrash"] = new[] { "Fix crashes", "Réparer les plantages", "Reparar bloqueos", "Repare kriz" },
            ["trb.bsodConfirm"] = new[] {
                "Renritix will create a restore point if possible, turn off Fast Startup (a common Event 41 cause), check Windows Update for drivers, then run DISM and SFC if you are administrator. That can take 10–30 minutes. Continue?",
                "Renritix créera un point de restauration si possible, désactivera le Démarrage rapide, vérifiera Windows Update, puis lancera DISM et SFC si vous êtes administrateur. Cela peut prendre 10–30 minutes. Continuer ?",
                "Renritix creará un punto de restauración si es posible, apagará el Inicio rápido, revisará Windows Update y ejecutará DISM y SFC si eres administrador. Puede tardar 10–30 minutos. ¿Continuar?",
                "Renritix pral kreye yon pwen restò si posib, etenn Demaraj rapid, tcheke Windows Update pou chofè, apre sa lanse DISM ak SFC si ou administratè. Sa ka pran 10–30 minit. Kontinye?",
            },

            // RAM / memory
            ["trb.ram"] = new[] { "RAM", "RAM", "RAM", "RAM" },
            ["trb.ramSum"] = new[] { "Memory health", "Santé de la mémoire", "Salud de la memoria", "Sante memwa" },
            ["trb.ramDetail"] = new[] {
                "{0} module(s), {1} installed.",
                "{0} module(s), {1} installé(s).",
                "{0} módulo(s), {1} instalado(s).",
                "{0} modil, {1} enstale.",
            },
            ["trb.ramHint"] = new[] {
                "Physical memory is present. Run a Windows memory test if the PC crashes or apps close.",
                "La mémoire physique est présente. Lancez un test mémoire Windows si le PC plante.",
                "Hay memoria física. Ejecuta una prueba de memoria de Windows si el PC falla.",
                "Memwa fizik prezan. Lanse yon tès memwa Windows si PC a kraze oswa aplikasyon fèmen.",
            },
            ["trb.ramNoMod"] = new[] {
                "Could not read module details. Windows Memory Diagnostic can still test the RAM.",
                "Impossible de lire les modules. Le Diagnostic de mémoire Windows peut quand même tester la RAM.",
                "No se pudieron leer los módulos. El Diagnóstico de memoria de Windows aún puede probar la RAM.",
                "Pa t ka li detay modil. Dyagnostik memwa Windows ka toujou teste RAM.",
            },
            ["trb.ramAct"] = new[] {
                "Windows Memory Diagnostic runs after the next restart. Save your work first.",
                "Le Diagnostic de mémoire Windows s’exécute après le prochain redémarrage. Enregistrez d’abord.",
                "El Diagnóstico de memoria de Windows se ejecuta tras el próximo reinicio. Guarda primero.",
                "Dyagnostik memwa Windows kouri apre pwochen redemare. Sove travay ou anvan.",
            },
            ["trb.ramLabel"] = new[] { "Schedule memory test", "Planifier le test mémoire", "Programar prueba de memoria", "Pwograme tès memwa" },
            ["trb.ramFix"] = new[] { "Test RAM", "Tester la RAM", "Probar RAM", "Teste RAM" },
            ["trb.ramConfirm"] = new[] {
                "Windows Memory Diagnostic will run at the next restart. Save your work first. Continue?",
                "Le Diagnostic de mémoire Windows s’exécutera au prochain redémarrage. Enregistrez d’abord. Continuer ?",
                "El Diagnóstico de memoria se ejecutará en el próximo reinicio. Guarda primero. ¿Continuar?",
                "Dyagnostik memwa Windows pral kouri nan pwochen redemare. Sove travay ou anvan. Kontinye?",
            },

            // Wi-Fi / network
            ["trb.wifi"] = new[] { "Wi-Fi / Network", "Wi-Fi / Réseau", "Wi-Fi / Red", "Wi-Fi / Rezo" },
            ["trb.wifiSum"] = new[] { "No connection", "Pas de connexion", "Sin conexión", "Pa gen koneksyon" },
            ["trb.wifiOk"] = new[] { "Wi-Fi is connected.", "Le Wi-Fi est connecté.", "Wi-Fi está conectado.", "Wi-Fi konekte." },
            ["trb.ethOk"] = new[] { "Network is up on Ethernet.", "Le réseau est actif en Ethernet.", "La red está activa por Ethernet.", "Rezo a aktif sou Ethernet." },
            ["trb.wifiDown"] = new[] { "A Wi-Fi adapter exists, but there is no active connection.", "Un adaptateur Wi-Fi existe, mais aucune connexion n’est active.", "Hay un adaptador Wi-Fi, pero no hay conexión activa.", "Gen yon adaptè Wi-Fi, men pa gen koneksyon aktif." },
            ["trb.netDown"] = new[] { "Windows does not report an active internet connection.", "Windows ne signale aucune connexion Internet active.", "Windows no informa una conexión a Internet activa.", "Windows pa rapòte okenn koneksyon Entènèt aktif." },
            ["trb.noNic"] = new[] { "No Ethernet or Wi-Fi adapter was reported.", "Aucun adaptateur Ethernet ou Wi-Fi signalé.", "No se informó adaptador Ethernet o Wi-Fi.", "Pa gen adaptè Ethernet oswa Wi-Fi rapòte." },
            ["trb.wifiAct"] = new[] { "Fix flushes DNS, renews the IP address, and restarts adapters. No files are deleted.", "La réparation vide le DNS, renouvelle l’IP et redémarre les adaptateurs. Aucun fichier n’est supprimé.", "La reparación vacía DNS, renueva la IP y reinicia adaptadores. No se borran archivos.", "Reparasyon an vide DNS, renouvle adrès IP, epi redemare adaptè yo. Okenn fichye pa efase." },
            ["trb.wifiSettings"] = new[] { "Open Wi-Fi settings", "Ouvrir les paramètres Wi-Fi", "Abrir ajustes de Wi-Fi", "Ouvri paramèt Wi-Fi" },
            ["trb.wifiFix"] = new[] { "Repair network", "Réparer le réseau", "Reparar red", "Repare rezo" },
            ["trb.wifiConfirm"] = new[] {
                "Flush DNS, renew the IP address, and restart network adapters? The connection may drop for a few seconds.",
                "Vider le DNS, renouveler l’IP et redémarrer les adaptateurs ? La connexion peut couper quelques secondes.",
                "¿Vaciar DNS, renovar la IP y reiniciar adaptadores? La conexión puede caer unos segundos.",
                "Vide DNS, renouvle adrès IP, epi redemare adaptè rezo yo? Koneksyon an ka tonbe kèk segonn.",
            },

            // Drivers / Device Manager
            ["trb.drv"] = new[] { "Update drivers", "Mettre à jour les pilotes", "Actualizar controladores", "Mete chofè ajou" },
            ["trb.drvSum"] = new[] { "Device drivers", "Pilotes de périphériques", "Controladores", "Chofè aparèy" },
            ["trb.drvOk"] = new[] { "No problem devices reported. Use Windows Update if you want a newer signed package.", "Aucun appareil en erreur. Utilisez Windows Update pour un paquet signé plus récent.", "Sin dispositivos con problemas. Usa Windows Update si quieres un paquete firmado más nuevo.", "Pa gen aparèy ak pwoblèm. Itilize Windows Update si ou vle yon pakè siyen pi nouvo." },
            ["trb.drvBad"] = new[] { "{0} device(s) report a driver or hardware problem.", "{0} appareil(s) signalent un problème de pilote ou de matériel.", "{0} dispositivo(s) informan un problema de controlador o hardware.", "{0} aparèy rapòte yon pwoblèm chofè oswa pyès." },
            ["trb.drvNone"] = new[] { "Windows did not flag a missing or failed driver.", "Windows n’a signalé aucun pilote manquant ou en échec.", "Windows no marcó un controlador faltante o fallido.", "Windows pa make okenn chofè ki manke oswa ki echwe." },
            ["trb.drvAct"] = new[] { "Fix scans for hardware changes and opens Windows Update. No third-party driver pack is installed.", "La réparation recherche les changements matériels et ouvre Windows Update. Aucun pack tiers n’est installé.", "La reparación busca cambios de hardware y abre Windows Update. No se instala ningún paquete de terceros.", "Reparasyon an chèche chanjman pyès epi ouvri Windows Update. Pa gen pakè chofè twazyèm pati." },
            ["trb.devmgr"] = new[] { "Open Device Manager", "Ouvrir le Gestionnaire de périphériques", "Abrir el Administrador de dispositivos", "Ouvri Jesyonè aparèy" },
            ["trb.drvFix"] = new[] { "Update drivers", "Mettre à jour les pilotes", "Actualizar controladores", "Mete chofè ajou" },
            ["trb.drvConfirm"] = new[] {
                "Scan for hardware changes and check Windows Update for signed drivers?",
                "Rechercher les changements matériels et vérifier Windows Update pour des pilotes signés ?",
                "¿Buscar cambios de hardware y revisar Windows Update por controladores firmados?",
                "Chèche chanjman pyès epi tcheke Windows Update pou chofè siyen?",
            },

            // Display / GPU
            ["trb.display"] = new[] { "Display", "Affichage", "Pantalla", "Ekran" },
            ["trb.displaySum"] = new[] { "Display adapter", "Carte graphique", "Adaptador de pantalla", "Kat grafik" },
            ["trb.displayOk"] = new[] { "The display adapter reports OK.", "La carte graphique signale OK.", "El adaptador de pantalla informa OK.", "Kat grafik la rapòte OK." },
            ["trb.displayBad"] = new[] { "The GPU did not report a healthy status.", "Le GPU n’a pas signalé un état sain.", "La GPU no informó un estado correcto.", "GPU a pa rapòte yon eta an sante." },
            ["trb.displayFail"] = new[] { "Could not read the display adapter.", "Impossible de lire la carte graphique.", "No se pudo leer el adaptador de pantalla.", "Pa t ka li kat grafik la." },
            ["trb.displayAct"] = new[] { "Fix resets the graphics driver and checks Windows Update for a signed GPU package.", "La réparation réinitialise le pilote graphique et vérifie Windows Update.", "La reparación restablece el controlador gráfico y revisa Windows Update.", "Reparasyon an reyinisyalize chofè grafik epi tcheke Windows Update pou yon pakè GPU siyen." },
            ["trb.displaySettings"] = new[] { "Open display settings", "Ouvrir les paramètres d’affichage", "Abrir ajustes de pantalla", "Ouvri paramèt ekran" },
            ["trb.displayFix"] = new[] { "Reset graphics", "Réinitialiser le graphique", "Restablecer gráficos", "Reyinisyalize grafik" },
            ["trb.displayConfirm"] = new[] {
                "Reset the graphics driver and check Windows Update? The screen may flicker once.",
                "Réinitialiser le pilote graphique et vérifier Windows Update ? L’écran peut clignoter une fois.",
                "¿Restablecer el controlador gráfico y revisar Windows Update? La pantalla puede parpadear.",
                "Reyinisyalize chofè grafik epi tcheke Windows Update? Ekran an ka kliyote yon fwa.",
            },

            // Audio
            ["trb.audio"] = new[] { "Audio", "Audio", "Audio", "Odyo" },
            ["trb.audioSum"] = new[] { "Playback devices", "Périphériques de lecture", "Dispositivos de reproducción", "Aparèy lekti" },
            ["trb.audioOk"] = new[] { "A sound device reports OK.", "Un périphérique audio signale OK.", "Un dispositivo de sonido informa OK.", "Yon aparèy son rapòte OK." },
            ["trb.audioBad"] = new[] { "Windows did not find a healthy playback device.", "Windows n’a pas trouvé de périphérique de lecture sain.", "Windows no encontró un dispositivo de reproducción correcto.", "Windows pa jwenn yon aparèy lekti an sante." },
            ["trb.audioNone"] = new[] { "No sound device was reported.", "Aucun périphérique audio signalé.", "No se informó un dispositivo de sonido.", "Pa gen aparèy son rapòte." },
            ["trb.audioDev"] = new[] { "Audio device", "Périphérique audio", "Dispositivo de audio", "Aparèy odyo" },
            ["trb.audioAct"] = new[] { "Fix restarts Windows Audio. Confirm the output device after that.", "La réparation redémarre Windows Audio. Confirmez ensuite le périphérique de sortie.", "La reparación reinicia Windows Audio. Confirma el dispositivo de salida después.", "Reparasyon an redemare Windows Audio. Konfime aparèy soti a apre sa." },
            ["trb.soundSettings"] = new[] { "Open sound settings", "Ouvrir les paramètres son", "Abrir ajustes de sonido", "Ouvri paramèt son" },
            ["trb.audioFix"] = new[] { "Restart audio", "Redémarrer l’audio", "Reiniciar audio", "Redemare odyo" },
            ["trb.audioConfirm"] = new[] { "Restart the Windows Audio services? You need administrator rights.", "Redémarrer les services Windows Audio ? Droits d’administrateur requis.", "¿Reiniciar los servicios de Windows Audio? Se necesitan derechos de administrador.", "Redemare sèvis Windows Audio? Ou bezwen dwa administratè." },

            // Disk
            ["trb.disk"] = new[] { "Disk", "Disque", "Disco", "Disk" },
            ["trb.diskSum"] = new[] { "Disk space", "Espace disque", "Espacio en disco", "Espas disk" },
            ["trb.diskOk"] = new[] { "Disks report OK.", "Les disques signalent OK.", "Los discos informan OK.", "Disk yo rapòte OK." },
            ["trb.diskBad"] = new[] { "A disk is not OK or a volume is almost full.", "Un disque n’est pas OK ou un volume est presque plein.", "Un disco no está OK o un volumen está casi lleno.", "Yon disk pa OK oswa yon volim prèske plen." },
            ["trb.diskAct"] = new[] {
                "Fix frees SAFE junk if the disk is almost full, or runs CHKDSK if a disk is not OK. The system drive is never formatted.",
                "La réparation libère les fichiers SÛRS si le disque est presque plein, ou lance CHKDSK. Le disque système n’est jamais formaté.",
                "La reparación libera basura SEGURA si el disco está casi lleno, o ejecuta CHKDSK. La unidad del sistema nunca se formatea.",
                "Reparasyon an libere fichye SAFE si disk la prèske plen, oswa lanse CHKDSK si yon disk pa OK. Disk sistèm nan pa janm fòmate.",
            },
            ["trb.diskFix"] = new[] { "Repair disk", "Réparer le disque", "Reparar disco", "Repare disk" },
            ["trb.diskConfirm"] = new[] {
                "Free SAFE junk if the drive is almost full, and scan the volume with CHKDSK if a disk reported a problem?",
                "Libérer les fichiers SÛRS si le disque est presque plein, et analyser avec CHKDSK si un disque a un problème ?",
                "¿Liberar basura SEGURA si el disco está casi lleno y analizar con CHKDSK si un disco tiene un problema?",
                "Libere fichye SAFE si disk la prèske plen, epi scan volim nan ak CHKDSK si yon disk rapòte yon pwoblèm?",
            },

            // Power
            ["trb.power"] = new[] { "Power", "Alimentation", "Energía", "Pouvwa" },
            ["trb.powerSum"] = new[] { "Sleep and battery", "Veille et batterie", "Suspensión y batería", "Dòmi ak batri" },
            ["trb.powerDetail"] = new[] { "Use this if the PC will not sleep, wake, or hold a charge.", "Utilisez ceci si le PC ne se met pas en veille, ne se réveille pas ou ne tient pas la charge.", "Úsalo si el PC no suspende, no despierta o no mantiene la carga.", "Itilize sa si PC a pa vle dòmi, reveye, oswa kenbe chaj." },
            ["trb.powerAct"] = new[] { "Fix resets the Windows power plan to Balanced defaults.", "La réparation rétablit le plan d’alimentation Équilibré.", "La reparación restablece el plan de energía Equilibrado.", "Reparasyon an mete plan pouvwa Windows sou Ekwilibre." },
            ["trb.powerSettings"] = new[] { "Open power settings", "Ouvrir les paramètres d’alimentation", "Abrir ajustes de energía", "Ouvri paramèt pouvwa" },
            ["trb.powerFix"] = new[] { "Reset power plan", "Réinitialiser le plan d’alimentation", "Restablecer plan de energía", "Reyinisyalize plan pouvwa" },
            ["trb.powerConfirm"] = new[] { "Reset Windows power schemes to Balanced defaults?", "Rétablir les schémas d’alimentation Windows sur Équilibré ?", "¿Restablecer los esquemas de energía de Windows a Equilibrado?", "Reyinisyalize plan pouvwa Windows sou Ekwilibre?" },
            ["trb.desktop"] = new[] { "Desktop / no battery reported.", "Bureau / aucune batterie signalée.", "Escritorio / sin batería.", "Bureau / pa gen batri rapòte." },
            ["trb.charge"] = new[] { "Charge remaining: {0}%", "Charge restante : {0} %", "Carga restante: {0}%", "Chaj ki rete: {0}%" },
            ["trb.battFail"] = new[] { "Battery status unavailable.", "État de la batterie indisponible.", "Estado de la batería no disponible.", "Eta batri pa disponib." },

            // Troubleshooter misc
            ["trb.noFolder"] = new[] { "That folder does not exist yet. No dumps have been written.", "Ce dossier n’existe pas encore. Aucun vidage n’a été écrit.", "Esa carpeta aún no existe. No se han escrito volcados.", "Dosye sa a poko egziste. Poko gen dump ekri." },
            ["trb.opened"] = new[] { "Opened {0}", "Ouvert : {0}", "Abierto: {0}", "Ouvri {0}" },
            ["trb.started"] = new[] { "Started {0}.", "Lancé : {0}.", "Iniciado: {0}.", "Lanse {0}." },
            ["trb.openedSettings"] = new[] { "Opened Windows settings.", "Paramètres Windows ouverts.", "Se abrieron los ajustes de Windows.", "Paramèt Windows ouvri." },
            ["trb.ipconfigFail"] = new[] { "Could not start ipconfig.", "Impossible de lancer ipconfig.", "No se pudo iniciar ipconfig.", "Pa t ka lanse ipconfig." },
            ["trb.dnsOk"] = new[] { "DNS cache flush requested.", "Vidage du cache DNS demandé.", "Se solicitó vaciar el caché DNS.", "Vide kach DNS te mande." },
            ["trb.crashEvent"] = new[] { "Windows recorded a blue-screen crash.", "Windows a enregistré un plantage écran bleu.", "Windows registró un bloqueo de pantalla azul.", "Windows anrejistre yon kriz ekran ble." },
            ["trb.event41"] = new[] { "The PC restarted without a clean shutdown (Event 41).", "Le PC a redémarré sans arrêt propre (événement 41).", "El PC se reinició sin un apagado limpio (evento 41).", "PC a redemare san yon fèmen pwòp (Evènman 41)." },
            ["trb.logged"] = new[] { "Windows logged this event.", "Windows a consigné cet événement.", "Windows registró este evento.", "Windows anrejistre evènman sa a." },
            ["trb.noMsg"] = new[] { "No message.", "Aucun message.", "Sin mensaje.", "Pa gen mesaj." },
            ["trb.progRestore"] = new[] { "Creating a restore point…", "Création d’un point de restauration…", "Creando un punto de restauración…", "Ap kreye yon pwen restò…" },
            ["trb.restoreSkip"] = new[] {
                "Restore point was skipped (System Restore may be off).",
                "Point de restauration ignoré (la Restauration système est peut-être désactivée).",
                "Se omitió el punto de restauración (Restaurar sistema puede estar apagado).",
                "Pwen restò te sote (Restorasyon sistèm ka etenn).",
            },
            ["trb.restoreAdmin"] = new[] { "Restore point needs administrator rights.", "Le point de restauration demande des droits d’administrateur.", "El punto de restauración necesita derechos de administrador.", "Pwen restò bezwen dwa administratè." },
            ["trb.restoreOk"] = new[] { "Restore point created.", "Point de restauration créé.", "Punto de restauración creado.", "Pwen restò kreye." },
            ["trb.progFast"] = new[] { "Turning off Fast Startup…", "Désactivation du Démarrage rapide…", "Apagando el Inicio rápido…", "Ap etenn Demaraj rapid…" },
            ["trb.progWu"] = new[] { "Checking Windows Update for drivers…", "Vérification de Windows Update pour les pilotes…", "Revisando Windows Update por controladores…", "Ap tcheke Windows Update pou chofè…" },
            ["trb.needAdminDism"] = new[] {
                "Restart Renritix as administrator to run DISM and SFC. Those tools repair system files that often cause repeat crashes.",
                "Relancez Renritix en administrateur pour DISM et SFC. Ces outils réparent des fichiers système qui provoquent souvent des plantages répétés.",
                "Reinicia Renritix como administrador para DISM y SFC. Esas herramientas reparan archivos que suelen causar bloqueos repetidos.",
                "Redemare Renritix kòm administratè pou lanse DISM ak SFC. Zouti sa yo repare fichye sistèm ki souvan lakoz kriz repeté.",
            },
            ["trb.progDism"] = new[] { "Repairing Windows image (DISM). This can take a while…", "Réparation de l’image Windows (DISM). Cela peut prendre du temps…", "Reparando la imagen de Windows (DISM). Puede tardar…", "Ap repare imaj Windows (DISM). Sa ka pran tan…" },
            ["trb.progSfc"] = new[] { "Scanning system files (SFC)…", "Analyse des fichiers système (SFC)…", "Analizando archivos del sistema (SFC)…", "Ap scan fichye sistèm (SFC)…" },
            ["trb.afterRepair"] = new[] {
                "Restart the PC after this repair so driver and Fast Startup changes apply.",
                "Redémarrez le PC après cette réparation pour appliquer les changements.",
                "Reinicia el PC después de esta reparación para aplicar los cambios.",
                "Redemare PC a apre reparasyon sa a pou chanjman chofè ak Demaraj rapid yo aplike.",
            },
            ["trb.restarted"] = new[] { "Restarted {0}.", "Redémarré : {0}.", "Reiniciado: {0}.", "Redemare {0}." },
            ["trb.restartFail"] = new[] { "Could not restart {0}: {1}", "Impossible de redémarrer {0} : {1}", "No se pudo reiniciar {0}: {1}", "Pa t ka redemare {0}: {1}" },
            ["trb.adapterAdmin"] = new[] { "Adapter restart needs administrator rights. {0}", "Le redémarrage de l’adaptateur demande des droits d’administrateur. {0}", "Reiniciar el adaptador necesita derechos de administrador. {0}", "Redemare adaptè a bezwen dwa administratè. {0}" },
            ["trb.gfxReset"] = new[] { "Graphics driver reset was sent to Windows.", "La réinitialisation du pilote graphique a été envoyée à Windows.", "Se envió a Windows el restablecimiento del controlador gráfico.", "Reyinisyalizasyon chofè grafik te voye bay Windows." },
            ["trb.confirmOut"] = new[] { "Confirm the output device in Sound settings.", "Confirmez le périphérique de sortie dans les paramètres Son.", "Confirma el dispositivo de salida en Ajustes de sonido.", "Konfime aparèy soti a nan paramèt Son." },
            ["trb.progJunk"] = new[] { "Cleaning SAFE junk to free space…", "Nettoyage SÛR pour libérer de l’espace…", "Limpiando basura SEGURA para liberar espacio…", "Ap netwaye fichye SAFE pou libere espas…" },
            ["trb.freed"] = new[] { "SAFE cleanup freed {0}.", "Le nettoyage SÛR a libéré {0}.", "La limpieza SEGURA liberó {0}.", "Netwayaj SAFE te libere {0}." },
            ["trb.progChkdsk"] = new[] { "Scanning the system volume (CHKDSK)…", "Analyse du volume système (CHKDSK)…", "Analizando el volumen del sistema (CHKDSK)…", "Ap scan volim sistèm nan (CHKDSK)…" },
            ["trb.diskNone"] = new[] { "No disk repair was required.", "Aucune réparation de disque n’était nécessaire.", "No se requirió reparación de disco.", "Pa te bezwen reparasyon disk." },
            ["trb.powerReset"] = new[] { "Power plan was reset to Balanced.", "Le plan d’alimentation a été rétabli sur Équilibré.", "El plan de energía se restableció a Equilibrado.", "Plan pouvwa a te mete sou Ekwilibre." },
            ["trb.fastNote"] = new[] { " This often stops Event 41 unexpected-shutdown loops.", " Cela arrête souvent les boucles d’arrêt inattendu (événement 41).", " Esto suele detener los bucles de apagado inesperado (evento 41).", " Sa souvan sispann bouk fèmen inatandi Evènman 41." },
            ["trb.startFail"] = new[] { "Could not start {0}.", "Impossible de lancer {0}.", "No se pudo iniciar {0}.", "Pa t ka lanse {0}." },
            ["trb.finished"] = new[] { "{0} {1} finished.", "{0} {1} terminé.", "{0} {1} terminado.", "{0} {1} fini." },
            ["trb.toolFail"] = new[] { "{0} failed: {1}", "{0} a échoué : {1}", "{0} falló: {1}", "{0} echwe: {1}" },

            // Cleaner runtime messages
            ["cln.restorePoint"] = new[] { "Creating restore point", "Création du point de restauration", "Creando punto de restauración", "N ap kreye pwen restorasyon" },
            ["cln.restoreOff"] = new[] { "System Restore is unavailable or disabled.", "La restauration du système est indisponible ou désactivée.", "Restaurar sistema no está disponible o está desactivado.", "Restorasyon sistèm pa disponib oswa li dezaktive." },
            ["cln.restoreNoAdmin"] = new[] { "Restore point skipped because RENRITIX is not running as administrator.", "Point de restauration ignoré : RENRITIX ne s’exécute pas en administrateur.", "Punto de restauración omitido: RENRITIX no se ejecuta como administrador.", "Pa t fè pwen restorasyon paske RENRITIX pa louvri kòm administratè." },
            ["cln.blocked"] = new[] { "Blocked: {0}", "Bloqué : {0}", "Bloqueado: {0}", "Bloke: {0}" },
            ["cln.needsAdmin"] = new[] { "Needs administrator: {0}", "Nécessite l’administrateur : {0}", "Requiere administrador: {0}", "Bezwen administratè: {0}" },
            ["cln.cleaning"] = new[] { "Cleaning {0}", "Nettoyage de {0}", "Limpiando {0}", "N ap netwaye {0}" },
            ["cln.recycleFail"] = new[] { "Could not empty the Recycle Bin.", "Impossible de vider la Corbeille.", "No se pudo vaciar la Papelera.", "Pa t ka vide Kòbèy la." },
            ["cln.pending"] = new[] { "{0}: {1} locked files will be removed after restart.", "{0} : {1} fichiers verrouillés seront supprimés après le redémarrage.", "{0}: {1} archivos bloqueados se eliminarán tras reiniciar.", "{0}: {1} fichye bloke ap efase apre redemaraj." },
            ["cln.partial"] = new[] { "{0}: some files are still in use.", "{0} : certains fichiers sont encore utilisés.", "{0}: algunos archivos siguen en uso.", "{0}: gen kèk fichye k ap toujou itilize." },
            ["cln.inUse"] = new[] { "Could not clean {0} — files are in use.", "Impossible de nettoyer {0} — fichiers en cours d’utilisation.", "No se pudo limpiar {0}: archivos en uso.", "Pa t ka netwaye {0} — fichye yo ap itilize." },
            ["cln.manifestFail"] = new[] { "Could not write the quarantine manifest; this cleanup cannot be restored.", "Impossible d’écrire le manifeste de quarantaine ; ce nettoyage ne pourra pas être restauré.", "No se pudo escribir el manifiesto de cuarentena; esta limpieza no se podrá restaurar.", "Pa t ka ekri manifès karantèn nan; netwayaj sa a p ap ka restore." },

            // Duplicate scanner progress
            ["dup.indexing"] = new[] { "Indexing {0}", "Indexation de {0}", "Indexando {0}", "N ap endekse {0}" },
            ["dup.hashing"] = new[] { "Comparing files of the same size…", "Comparaison des fichiers de même taille…", "Comparando archivos del mismo tamaño…", "N ap konpare fichye ki gen menm gwosè…" },

            // Storage lens progress
            ["sto.measuring"] = new[] { "Measuring {0}", "Mesure de {0}", "Midiendo {0}", "N ap mezire {0}" },
            ["sto.large"] = new[] { "Checking large files", "Recherche des gros fichiers", "Buscando archivos grandes", "N ap chèche gwo fichye" },

            // Generic small strings
            ["gen.unknown"] = new[] { "Unknown", "Inconnu", "Desconocido", "Enkoni" },
            ["gen.empty"] = new[] { "Empty", "Vide", "Vacío", "Vid" },
            ["gen.sec"] = new[] { "{0:0.0} sec", "{0:0.0} s", "{0:0.0} s", "{0:0.0} seg" },

            // CPU / GPU fallbacks
            ["hw.cpuUnknown"] = new[] { "Unknown CPU", "Processeur inconnu", "CPU desconocida", "Processeur enkoni" },
            ["hw.gpuUnknown"] = new[] { "Unknown GPU", "Carte graphique inconnue", "GPU desconocida", "Kat grafik enkoni" },

            // Uptime formatting
            ["up.days"] = new[] { "{0} day(s), {1} hours", "{0} jour(s), {1} heures", "{0} día(s), {1} horas", "{0} jou, {1} èdtan" },
            ["up.hours"] = new[] { "{0} hours, {1} min", "{0} heures, {1} min", "{0} horas, {1} min", "{0} èdtan, {1} min" },
            ["up.min"] = new[] { "{0} min", "{0} min", "{0} min", "{0} min" },
        };

        /// <summary>
        /// Gives each normalized language code its column number in a `Table` row. Lookups ignore
        /// case, so "FR" would also find column 1, although `Normalize` already lowercases codes. A
        /// code that is not listed here makes `Get` fall back to column 0.
        /// </summary>
        private static readonly Dictionary<string, int> Index = new(StringComparer.OrdinalIgnoreCase)
        {
            ["en"] = 0,
            ["fr"] = 1,
            ["es"] = 2,
            ["ht"] = 3,
        };

        /// <summary>
        /// Reduces free-form language input to one of the four codes that `Index` knows. The checks
        /// run in a fixed order and the first match wins, so input that could match more than one
        /// rule takes the earlier one. For example, "French Creole" becomes "fr", because the "fr"
        /// prefix is tested before the Creole words.
        /// </summary>
        public static string Normalize(string? value)
        {
            // Null, empty and whitespace-only input is treated as English. This lets
            // `SetLanguage(null)` reset the language without a separate null check before the
            // `Trim` below.
            if (string.IsNullOrWhiteSpace(value))
                return "en";

            // Trimming and lowercasing with the invariant culture first means input like "  ES-mx
            // " and "es-mx" reach the same tests below, and the lowercase literals in those tests
            // match regardless of how the caller cased the value.
            var v = value.Trim().ToLowerInvariant();
            // A prefix test accepts a bare code, a region-qualified tag or the English word. For
            // example, "fr", "fr-ca" and "french" all map to "fr".
            if (v.StartsWith("fr"))
                return "fr";
            // The prefix covers tags like "es-419" and the native name with or without its accent
            // ("espanol", "español"). The exact match covers the English name. The `Contains` test
            // also catches the native word when it appears later in a longer name.
            if (v.StartsWith("es") || v.Contains("español") || v == "spanish")
                return "es";
            // Covers the "ht" tag plus several spellings of the language name found anywhere in
            // the string. For example, "Haitian Creole" and "creole" both become "ht", provided no
            // earlier rule claimed them.
            if (v.StartsWith("ht") || v.Contains("krey") || v.Contains("haitian") || v.Contains("creole"))
                return "ht";
            // Anything not recognised above ends up as English, including real English inputs like
            // "en-US" and codes for languages the table has no column for, such as "de".
            return "en";
        }

        /// <summary>
        /// Resolves a key and a language code to display text, with two fallbacks and no exceptions
        /// for bad input. An unknown key returns the key itself. An unknown code, or a cell that is
        /// missing or empty, uses column 0. For example, `Get("xx", "cond.poor")` returns "Poor
        /// condition", and `Get("ht", "no.such")` returns "no.such".
        /// </summary>
        public static string Get(string lang, string key)
        {
            // Returning the key rather than null or an exception keeps callers like `F` working:
            // the key has no placeholders, so formatting it succeeds and the raw key is shown.
            if (!Table.TryGetValue(key, out var row))
                return key;

            // A code absent from `Index` (for instance one that bypassed `Normalize`) quietly
            // selects the English column 0.
            var i = Index.TryGetValue(lang, out var idx) ? idx : 0;
            // Guards against a row with fewer entries than the chosen column. For example, a
            // two-entry row asked for "ht" (column 3) would otherwise throw
            // `IndexOutOfRangeException`; here it reads column 0 instead.
            if (i < 0 || i >= row.Length)
                i = 0;

            // An empty or null cell falls back to the same row's English text, so a row can leave
            // a translation blank without showing an empty label. If column 0 itself is empty,
            // that empty value is what gets returned.
            var text = row[i];
            return string.IsNullOrEmpty(text) ? row[0] : text;
        }
    }
}
