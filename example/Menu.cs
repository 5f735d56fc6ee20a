/*
 * Builds the objects of the first four scenes by name: the start-up scene with its error, yes/no
 * and sound managers, the log-in scene with its data controls, player and institution picker, the
 * main menu, and the loading screen. Each scene method only creates objects and wires their fields
 * and button listeners, and the components do the work. ItemNames and SceneNames are shared tables
 * that other arrays follow index for index, so reordering either one shifts every parallel list.
 * The player built during log-in carries its statistics, options and institution, and the main
 * menu later reaches it through Player.singleton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The first scenes: start-up, log-in (with the persistent player), the main menu and the loading screen.</summary>
    public static partial class Host
    {
        public const string Token = "trivia-local-2024";
        /// <summary>
        /// Ten names in slot order. PlayerObject sizes amountOfItems to this length, so "50/50"
        /// owns slot 0 and "Cambia Pregunta" slot 3, the same order as the tower's power-up buttons
        /// and the reward icons. The first six names also appear as text in StartScene's inventory
        /// counters.
        /// </summary>
        public static readonly string[] ItemNames = { "50/50", "Ver Respuesta", "Congela Tiempo", "Cambia Pregunta", "Ticket5", "Ticket6",
            "Forja de Novato", "Mesa de Trabajo de Cuero", "Biblioteca de Aprendiz", "Mesa de Ajustes de Principiante" };
        /// <summary>
        /// Eleven scene names, paired by index with the tracks array in Escena0. For example,
        /// SceneNames[6], "SiegeScene", gets "musica-asedio". Adding a name here without adding a
        /// track makes tracks[i] run past its end.
        /// </summary>
        public static readonly string[] SceneNames = { "0Escena", "LoginScene", "StartScene", "LoadingScreen", "MapScene", "TowerScene",
            "SiegeScene", "AdmissionScene", "RankingScene", "InstitutionScene", "ArmoryScene" };

        /// <summary>
        /// Runs at start-up. It builds the connection check that moves on to LoginScene after 1
        /// second, the shared error and yes/no dialogs, and the sound manager with one music entry
        /// per scene.
        /// </summary>
        static void Escena0()
        {
            var conexion = Obj("Conexion").Add<IdentificarConexion>();
            conexion.config = Settings;
            conexion.escenaACargar = "LoginScene";
            conexion.tiempoCargaEscena = 1f;
            conexion.cargarEscena = true;

            var error = Obj("ErrorControl").Add<ErrorControl>();
            error.canvasError = Obj("ErrorCanvas", error.gameObject);
            error.txtMensaje = Label("ErrorText", error.canvasError);
            // The OK button only hides the error canvas; the ErrorControl object itself stays.
            Btn("ErrorOk", error.canvasError, () => error.canvasError.SetActive(false));

            var yesNo = Obj("YesNoControl").Add<YesNoControl>();
            yesNo.canvasYesNo = Obj("YesNoCanvas", yesNo.gameObject);
            yesNo.txtMensaje = Label("YesNoText", yesNo.canvasYesNo);
            Btn("Yes", yesNo.canvasYesNo, yesNo.AnswerYes);
            Btn("No", yesNo.canvasYesNo, yesNo.AnswerNo);

            var sound = Obj("SoundManager").Add<SoundManager>();
            string[] tracks = { "menu", "menu", "menu", "menu", "mapa", "torre", "asedio", "admision", "menu", "institucion", "armeria" };
            sound.sceneMusic = new SoundObject[SceneNames.Length];
            // Each entry is named after its scene, so the music can be matched by scene name; for
            // i = 4 the entry is "MapScene" with clip "musica-mapa".
            for (int i = 0; i < SceneNames.Length; i++) sound.sceneMusic[i] = new SoundObject { name = SceneNames[i], sound = Clip("musica-" + tracks[i]) };
            // Sound effects are named Click, Win and Lose, and are reached by those names.
            sound.sfxSounds = new[] { new SoundObject { name = "Click", sound = Clip("click") }, new SoundObject { name = "Win", sound = Clip("victoria") }, new SoundObject { name = "Lose", sound = Clip("derrota") } };
            // The same Mixer is handed to the options panel in PlayerObject, so the options panel
            // and the sound manager share one mixer.
            sound.mixer = Mixer;
            sound.musicSource = Obj("Music", sound.gameObject).Add<AudioSource>();
            sound.sfxSource = Obj("Sfx", sound.gameObject).Add<AudioSource>();
        }

        /// <summary>
        /// Builds the log-in scene: the data controls, the player, and a canvas for log-in,
        /// registration, recovery, institution picking, avatar choice and password display.
        /// LoginCanvasController and its helpers on the same canvas object drive all of it.
        /// </summary>
        static void LoginScene()
        {
            var control = Obj("TriviaControl");
            // TriviaControl and ControlDB live on the same object, and TriviaControl receives the
            // whole ItemNames table as its new items.
            var trivia = control.Add<TriviaControl>();
            trivia.itemsNuevos = ItemNames;
            var db = control.Add<ControlDB>();
            db.token = Token;
            // Question types are given the codes 1 (multiple choice), 2 (true/false) and 3
            // (admission).
            db.valoresTiposPreguntas = new TiposDePreguntas { opcionMultiple = 1, falsoVerdadero = 2, tipoAdmicion = 3 };
            db.maxEjementosTop = 10;

            // The player is built before the log-in canvas, so it already exists when log-in runs.
            // StartScene's email button later depends on reaching it through Player.singleton.
            PlayerObject();

            var canvas = Obj("LoginCanvas");
            var login = canvas.Add<LoginCanvasController>();
            var sceneCtrl = canvas.Add<SceneCtrl>();
            // After log-in, this canvas's SceneCtrl waits to change to StartScene.
            sceneCtrl.waitSceneName = "StartScene";
            login.canvasAnimator = canvas.Add<Animator>();
            login.userField = Field("UserField", canvas, "Usuario");
            login.passField = Field("PassField", canvas, "Contraseña");
            // The password field starts masked; PasswordVer below switches its content type when
            // the ShowPassword toggle changes.
            login.passField.contentType = InputField.ContentType.Password;
            login.institutionField = Field("InstitutionField", canvas);
            // The institution can't be typed in. The field is made non-interactable, and a Button
            // on the same object opens the picker through OnClickInstInput.
            login.institutionField.interactable = false;
            var pick = login.institutionField.gameObject.Add<Button>();
            pick.onClick.AddPersistentListener(login.OnClickInstInput);
            login.loginBtn = Btn("LoginButton", canvas, login.LogIn);
            Btn("ClickRegisterButton", canvas, login.ClickRegister);
            login.regisBtn = Btn("RegisterButton", canvas, login.Register);
            Btn("RecoverButton", canvas, login.AccountRecuperation);
            login.loadingPanel = Obj("LoadingPanel", canvas, false);
            Label("LoadingText", login.loadingPanel, "Cargando...");
            login.errorPanel = Obj("ErrorPanel", canvas, false);

            login.instiModal = Obj("InstitutionModal", canvas, false);
            login.instiModal.Add<Animator>();
            login.instiFilter = TmpField("InstitutionFilter", login.instiModal);
            // Every edit of the filter text reaches OnInstitutionInputChange, not only the final
            // value.
            login.instiFilter.onValueChanged.AddPersistentListener(login.OnInstitutionInputChange);
            login.instiLayout = Obj("InstitutionList", login.instiModal).transform;
            // A single institution row is built under the prefab holder, with its button wired to
            // its own InstSelection.OnClick. It is kept as singleInsti for the list under
            // instiLayout.
            var prefab = Btn("InstitutionRow", Prefabs(canvas));
            var row = prefab.gameObject.Add<InstSelection>();
            row.instNameText = Tmp("InstitutionName", prefab.gameObject);
            prefab.onClick.AddPersistentListener(row.OnClick);
            login.singleInsti = prefab.gameObject;

            var avatars = Obj("AvatarSelection", canvas).Add<AvatarSelection>();
            var avatarLayout = Obj("AvatarLayout", avatars.gameObject);
            avatars.layout = avatarLayout.Add<HorizontalLayoutGroup>();
            // Three avatars, indexes 0 to 2 of AvatarController.GetAvatar, each with a preferred
            // width of 200 in the horizontal layout. The rankings use the same three indexes for
            // player rows.
            for (int i = 0; i < 3; i++)
            {
                var image = Img("Avatar" + i, avatarLayout, AvatarController.GetAvatar(i));
                image.gameObject.Add<LayoutElement>().preferredWidth = 200;
            }
            avatars.leftArrow = Btn("AvatarLeft", avatars.gameObject);
            avatars.rightArrow = Btn("AvatarRight", avatars.gameObject);
            avatars.ok = Btn("AvatarOk", avatars.gameObject);
            // The sign-up panel's avatar starts on avatar 0.
            avatars.signupPanelAvatar = Img("SignupAvatar", canvas, AvatarController.GetAvatar(0));
            // Avatar selection drives the log-in canvas's Animator rather than one of its own, and
            // works with the ControlDB built above.
            avatars.canvasAnimator = login.canvasAnimator;
            avatars.controldb = db;
            Btn("ChooseAvatarButton", canvas, avatars.ShowAvatarSelection);

            var passwordVer = canvas.Add<PasswordVer>();
            passwordVer.inputFF = login.passField;
            passwordVer.size1 = 14;
            passwordVer.size2 = 20;
            ToggleObj("ShowPassword", canvas, passwordVer.CambiarPasswordType);

            // This is the same connection-icon helper the tower's general canvas uses.
            ConnectionIcons(canvas);
        }

        /// <summary>The connection icons that ConnectionUIChecker switches.</summary>
        public static void ConnectionIcons(GameObject parent)
        {
            // Both images sit on the checker's object. Only the connected one is visible at first,
            // and ConnectionUIChecker switches between them.
            var checker = Obj("ConnectionIcons", parent).Add<ConnectionUIChecker>();
            checker.connectedImg = Img("Connected", checker.gameObject, Blank("conectado"));
            checker.disconnectedImg = Img("Disconnected", checker.gameObject, Blank("desconectado"));
            checker.disconnectedImg.gameObject.SetActive(false);
        }

        /// <summary>The player, kept across scenes: statistics, its canvas with the options, and the institution.</summary>
        static void PlayerObject()
        {
            var go = Obj("Player");
            go.tag = "Player";
            var player = go.Add<Player>();
            var stats = go.Add<PlayerStatistic>();
            player.inGameStats = stats;
            // One zero count per ItemNames entry, giving ten slots in the same order; for example,
            // slot 0 counts "50/50".
            stats.amountOfItems = new System.Collections.Generic.List<int>(new int[ItemNames.Length]);
            stats.playerInventory = new System.Collections.Generic.List<Item>();
            // Ten thresholds, one for each of the ten levels in possibleLevels, rising from 100 to
            // 15000. The array and possibleLevels have to change together.
            stats.expRequiredToLvlUp = new[] { 100, 250, 500, 1000, 2000, 3500, 5000, 7500, 10000, 15000 };
            stats.possibleLevels = 10;
            // Ten places, all locked (false) at the start.
            stats.unlockedPlaces = new System.Collections.Generic.List<bool>(new bool[10]);

            var canvas = go.Add<PlayerCanvasController>();
            // The top row holds the experience and coin counters, both starting at "0", plus the
            // button back to the main menu.
            var top = Obj("PlayerCanvas", go);
            canvas.generalStats = top.Add<Animator>();
            Label("ExpLabel", top, "Exp");
            canvas.expGUI = Tmp("ExpText", top, "0");
            Label("CoinsLabel", top, "Monedas");
            canvas.coinsGUI = Tmp("CoinsText", top, "0");
            // The player carries its own SceneCtrl, so the main-menu button works from any scene
            // the player is in.
            var menu = go.Add<SceneCtrl>();
            menu.waitSceneName = "StartScene";
            canvas.mainMenuBtn = Btn("MainMenuButton", top, () => menu.ChangeScene(menu.waitSceneName));

            var options = go.Add<OptionsPanel>();
            var panel = Obj("OptionsPanel", top);
            options.anim = panel.Add<Animator>();
            options.am = Mixer;
            Btn("OptionsButton", top, () => options.AnimatePanel(true));
            Btn("CloseOptions", panel, () => options.AnimatePanel(false));
            options.volumeSlider = SliderObj("VolumeSlider", panel);
            // The slider's new value v is dropped; AudioVolumeChanged is called with no argument
            // on every change.
            options.volumeSlider.onValueChanged.AddPersistentListener(v => options.AudioVolumeChanged());
            Btn("CreditsButton", panel, () => options.ShowCredits(true));
            Btn("CloseCredits", panel, () => options.ShowCredits(false));
            Btn("WebButton", panel, () => options.GoToURL("https://example.org/trivia"));
            canvas.LogOffBtn = Btn("LogOffButton", panel, options.LogOff);
            Btn("QuitButton", panel, options.CloseApp);

            var institution = Obj("Institution", go).Add<Institution>();
            player.institution = institution;
            // The buildings list and expToUnlock are parallel: EdificioComedal needs 1000,
            // TorreDeLaExperiencia 3000, MolinoDeViento 6000 and MejoresArmaduras 10000. The tower
            // and siege scenes name TorreDeLaExperiencia and MejoresArmaduras as their buff
            // buildings.
            institution.institutionBuildings = new System.Collections.Generic.List<buildings> { buildings.EdificioComedal, buildings.TorreDeLaExperiencia, buildings.MolinoDeViento, buildings.MejoresArmaduras };
            institution.expToUnlock = new System.Collections.Generic.List<int> { 1000, 3000, 6000, 10000 };
            // WindMill holds the same MolinoDeViento value that is third in the list above.
            institution.WindMill = buildings.MolinoDeViento;
        }

        /// <summary>
        /// Builds the main menu: four scene buttons, the start tutorial with its reset, the
        /// messages panel, the inventory counters and the email form.
        /// </summary>
        static void StartScene()
        {
            var menu = Obj("MainMenu");
            var ctrl = menu.Add<SceneCtrl>();
            // Button names come from the scene names, so "MapScene" gives "MapButton", which
            // MenuDecorations later finds by name. Each foreach iteration has its own scene
            // variable, so every lambda opens its own scene.
            foreach (var scene in new[] { "MapScene", "RankingScene", "InstitutionScene", "ArmoryScene" })
                Btn(scene.Replace("Scene", "Button"), menu, () => ctrl.ChangeScene(scene));

            var tutorial = Obj("Tutorial", menu);
            var steps = tutorial.Add<InSceneTutorial>();
            // TutorialReset below lists this same name, "TutorialInicio", so the two strings must
            // stay equal.
            steps.tutorialName = "TutorialInicio";
            steps.tutorialTexts = new[] { "Bienvenido a la trivia.", "Sube torres respondiendo preguntas.", "Conquista castillos y recorre caminos." };
            steps.anim = tutorial.Add<Animator>();
            steps.txtUI = Label("TutorialText", tutorial);
            steps.textUI = Tmp("TutorialReveal", tutorial);
            Btn("TutorialNext", tutorial, steps.ShowAllAndChange);
            var reset = menu.Add<TutorialReset>();
            reset.tutorialNames = new[] { "TutorialInicio" };
            Btn("TutorialReset", menu, reset.ResetTutorial);

            var mensajes = Obj("Mensajes", menu).Add<ControlMensajes>();
            mensajes.panel = Obj("MensajesPanel", mensajes.gameObject, false);
            mensajes.txtMensaje = Tmp("MensajeText", mensajes.panel);
            // btnAcceder keeps the GameObject, not the Button, unlike the two arrow buttons.
            mensajes.btnAcceder = Btn("Acceder", mensajes.panel, mensajes.AbrirURL).gameObject;
            mensajes.btnAnterior = Btn("Anterior", mensajes.panel, mensajes.MostrarAnterior);
            mensajes.btnSiguiente = Btn("Siguiente", mensajes.panel, mensajes.MostrarSiguiente);
            Btn("CerrarMensajes", mensajes.panel, () => mensajes.panel.SetActive(false));

            var inventory = Obj("Inventario", menu);
            // counted and names are parallel, seven entries each. The first six texts match
            // ItemNames[0..5], and "Trofeo" is counted only here. For example, counted[2],
            // "Congela Tiempo", goes to the object CountCongelaTiempo.
            string[] counted = { "50/50", "Ver Respuesta", "Congela Tiempo", "Cambia Pregunta", "Ticket5", "Ticket6", "Trofeo" };
            string[] names = { "Count5050", "CountVerRespuesta", "CountCongelaTiempo", "CountCambiaPregunta", "CountTicket5", "CountTicket6", "CountTrofeo" };
            for (int i = 0; i < counted.Length; i++)
            {
                var item = Obj(names[i], inventory).Add<InventoryItem>();
                item.itemName = counted[i];
                // Each counter shows "..." as its default quantity, and its text component sits on
                // the counter's own object.
                item.defaultQuantity = "...";
                item.quantityText = item.gameObject.Add<TextMeshProUGUI>();
            }

            var email = Field("EmailField", menu, "Correo electrónico");
            // The email field is read only when the button is pressed. The button works through
            // the PlayerCanvasController on the player built in LoginScene.
            Btn("EmailButton", menu, () => Player.singleton.GetComponent<PlayerCanvasController>().UpdateEmail(email));
        }

        /// <summary>
        /// Builds the loading screen. The bar starts empty and the Continue button disabled, and
        /// AsyncLoader holds both; LoadingScreenTips gets three tips and its own text.
        /// </summary>
        static void LoadingScreen()
        {
            var screen = Obj("LoadingScreen");
            var loader = screen.Add<AsyncLoader>();
            loader.loadingBar = Img("LoadingBar", screen);
            loader.loadingBar.fillAmount = 0f;
            loader.submitBtn = Btn("Continue", screen, loader.ClickAndChange);
            loader.submitBtn.interactable = false;
            loader.touchMsg = Tmp("TouchMessage", screen, "Toca la pantalla para continuar");
            var tips = screen.Add<LoadingScreenTips>();
            tips.tips = new[] { "Los comodines se fabrican en la armería.", "Cada asedio necesita un permiso.", "Tu experiencia suma a la de tu institución." };
            tips.text = Tmp("Tip", screen);
        }
    }
}
