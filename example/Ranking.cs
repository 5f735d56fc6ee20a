/*
 * Builds the rankings scene: one row template shared by three boards, each board's list found by
 * the name Board gave it, and RankingMisc for moving between boards and showing loading. Leaving
 * resets the tops flags first and then returns to StartScene.
 */
using UnityEngine;

namespace Example
{
    /// <summary>The rankings: three boards (players, institutions, regions) that the arrows move between.</summary>
    public static partial class Host
    {
        static partial void RankingScene()
        {
            var canvas = Obj("RankingCanvas");
            var ctrl = canvas.Add<SceneCtrl>();
            // One row template under the prefab holder serves all three boards.
            var row = Obj("ElementoRanking", Prefabs(canvas));
            var elemento = row.Add<ElementoRanking>();
            elemento.txtTitulo = Tmp("Title", row);
            elemento.txtSubtitulo = Tmp("Subtitle", row);
            elemento.txtScore = Tmp("Score", row);
            elemento.imgImagen = Img("Image", row);

            var players = Board(canvas, "Players", "Jugadores").Add<RankingControl>();
            players.elemento = row;
            // Find depends on Board naming the list name + "List", as in "PlayersList".
            players.panelObjetivo = Find("PlayersList").transform;
            players.jugadores = true;
            // Only the players board sets jugadores and gets avatars, indexes 0 to 2 as in log-in;
            // the other two boards get a single sprite each.
            players.imagenesAvatar = new[] { AvatarController.GetAvatar(0), AvatarController.GetAvatar(1), AvatarController.GetAvatar(2) };

            var institutions = Board(canvas, "Institutions", "Instituciones").Add<RankingControlInstitutions>();
            institutions.elemento = row;
            institutions.panelObjetivo = Find("InstitutionsList").transform;
            institutions.nSprite = Blank("institucion");

            var regions = Board(canvas, "Regions", "Regiones").Add<RankingControlRegions>();
            regions.elemento = row;
            regions.panelObjetivo = Find("RegionsList").transform;
            regions.nSprite = Blank("region");

            // Made after the boards, so their requests have set the states waiting before RankingMisc looks at them.
            var tops = Obj("Tops", canvas);
            var misc = tops.Add<RankingMisc>();
            misc.anim = canvas.Add<Animator>();
            var reset = tops.Add<Miscelanea>();
            misc.loadingCanvas = Obj("LoadingCanvas", canvas, false);
            Label("LoadingText", misc.loadingCanvas, "Cargando...");
            Btn("RightArrow", canvas, misc.MoveRigth);
            Btn("LeftArrow", canvas, misc.MoveLeft);
            // ResetBoolTops is wired first and the scene change second, so the flags are reset
            // before leaving.
            var back = Btn("BackButton", canvas, reset.ResetBoolTops);
            back.onClick.AddPersistentListener(() => ctrl.ChangeScene("StartScene"));
        }

        /// <summary>A board with its title and the panel its rows go into.</summary>
        static GameObject Board(GameObject parent, string name, string title)
        {
            var board = Obj(name + "Board", parent);
            Label(name + "Title", board, title);
            Obj(name + "List", board);
            return board;
        }
    }
}
