/*
 * Builds the admission road scene in code by creating objects and wiring them together, with no
 * behaviour of its own. The question script and the canvas script sit on one root and hold
 * references to each other. The canvas owns the reading text, the question, time and count texts,
 * four answer buttons with their three sprites and three colours, and the end panel with its
 * reward popup. Each answer button calls the canvas with its own index.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The admission road: questions on reading texts, four answers each, a timer and the end panel.</summary>
    public static partial class Host
    {
        static partial void AdmissionScene()
        {
            var go = Obj("Admission");
            var road = go.Add<AdmissionQuestion>();
            var canvas = go.Add<AdmissionCanvas>();
            // The two scripts point at each other, so both links are set here, before the scene's
            // first frame.
            road.ac = canvas;
            canvas.aq = road;
            // The server holds three texts of three questions for each road's difficulty.
            road.cantidadPreguntas = 3;
            road.cantidadTextos = 3;

            var panel = Obj("QuestionPanel", go);
            canvas.questionAnim = panel.Add<Animator>();
            canvas.questionText = Tmp("QuestionText", panel);
            canvas.timeText = Tmp("TimeText", panel);
            canvas.questionQuantityText = Tmp("QuestionCount", panel);

            var scroll = Obj("TextScroll", panel);
            road.textScroll = scroll.Add<ScrollRect>();
            canvas.textUI = Tmp("ReadingText", scroll);

            var answers = Obj("Answers", go);
            canvas.answersAnim = answers.Add<Animator>();
            canvas.defaultAnswer = Blank("respuesta");
            canvas.pressedAnswer = Blank("respuesta-pulsada");
            canvas.unInteractableAnswer = Blank("respuesta-inactiva");
            canvas.possibleAnswersTexts = new TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                // A for-loop variable is shared by every lambda made in the loop, so without this
                // copy all four buttons would call Response(4).
                int index = i;
                // The letter comes from the index, so i = 2 gives AnswerC, and clicking it calls
                // Response(2).
                var button = Btn("Answer" + "ABCD"[i], answers, () => canvas.Response(index));
                button.GetComponent<Image>().sprite = canvas.defaultAnswer;
                canvas.possibleAnswersTexts[i] = Tmp("Answer" + "ABCD"[i] + "Text", button.gameObject);
            }
            canvas.normalAnswerColor = Color.white;
            canvas.wrongAnswerColor = Color.red;
            canvas.rightAnswerColor = Color.green;

            var end = Obj("EndPanel", go);
            canvas.canvasEnd = end.Add<Animator>();
            canvas.percentageEnd = Tmp("PercentageText", end);
            canvas.timeEnd = Tmp("EndTimeText", end);

            // The reward popup's template is built under an inactive Prefabs holder, so it stays
            // asleep until it is cloned.
            canvas.rewardCanvas = RewardPopup(Prefabs(go));
        }
    }
}
