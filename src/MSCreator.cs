/*
 * Builds QuestionMS arrays for play, either numbered test questions or converted Pquestion
 * records. The last array built is kept in the static questions field as well as returned. Each
 * conversion moves the option picked by the 1-based answer field to index 0 and fills the other
 * three slots from the remaining options.
 */
using UnityEngine;

public class MSCreator {

	public static QuestionMS[] questions;
	
	public static QuestionMS[] GiveQuestions(int amount) {
		questions = new QuestionMS[amount];
		// Counts from 1 so the labels run from Pregunta 1 to Pregunta amount, each stored one slot
		// lower.
		for (int i = 1; i <= amount; i++) {
			QuestionMS newQuestion = new QuestionMS("Pregunta " + i, "Respuesta", "Algo 1", "Algo 2", "Algo 3");
			questions[i-1] = newQuestion;
		}
		return questions;
	}
	
	public static QuestionMS[] GiveQuestions(Pquestion[] question) {
		questions = new QuestionMS[question.Length];
		for (int i = 0; i < question.Length; i++) {
			Pquestion currentQuestion = question[i];
			string[] _options = new string[4];
			// Example: answer 3 gives option3, option1, option2, option4; answer 4 gives option4,
			// option1, option3, option2. An answer outside 1 to 4 leaves all four slots null.
			if (currentQuestion.answer == 1) {
				_options[0] = currentQuestion.option1;
				_options[1] = currentQuestion.option2;
				_options[2] = currentQuestion.option3;
				_options[3] = currentQuestion.option4;
			} else if (currentQuestion.answer == 2) {
				_options[0] = currentQuestion.option2;
				_options[1] = currentQuestion.option1;
				_options[2] = currentQuestion.option3;
				_options[3] = currentQuestion.option4;
			}  else if (currentQuestion.answer == 3) {
				_options[0] = currentQuestion.option3;
				_options[1] = currentQuestion.option1;
				_options[2] = currentQuestion.option2;
				_options[3] = currentQuestion.option4;
			}  else if (currentQuestion.answer == 4) {
				_options[0] = currentQuestion.option4;
				_options[1] = currentQuestion.option1;
				_options[2] = currentQuestion.option3;
				_options[3] = currentQuestion.option2;
			}
			QuestionMS q = new QuestionMS(currentQuestion.statement, _options[0], _options[1], _options[2], _options[3]);
			questions[i] = q;
		}
		return questions;
	}

/**	Admission	**/
	
	public static QuestionMS[] GiveAdmissionQuestions(Pquestion[] question, int _dif, int _cantidadP, int _cantidadT) {
		
		Debug.Log("dif: "+_dif);
		// The questions to convert are fetched from TriviaControl's difficulty filter for the
		// admision set, using _dif and both counts.
		question = TriviaControl.singleton.FiltrarPreguntasDifficulty("admision", _dif, _cantidadP, _cantidadT);
		
		questions = new QuestionMS[question.Length];
		
		Debug.Log("qlen: "+question.Length);
		
		for (int i = 0; i < question.Length; i++) {
			Pquestion currentQuestion = question[i];
			string[] _options = new string[4];
			// Same reordering as the Pquestion overload of GiveQuestions.
			if (currentQuestion.answer == 1) {
				_options[0] = currentQuestion.option1;
				_options[1] = currentQuestion.option2;
				_options[2] = currentQuestion.option3;
				_options[3] = currentQuestion.option4;
			} else if (currentQuestion.answer == 2) {
				_options[0] = currentQuestion.option2;
				_options[1] = currentQuestion.option1;
				_options[2] = currentQuestion.option3;
				_options[3] = currentQuestion.option4;
			}  else if (currentQuestion.answer == 3) {
				_options[0] = currentQuestion.option3;
				_options[1] = currentQuestion.option1;
				_options[2] = currentQuestion.option2;
				_options[3] = currentQuestion.option4;
			}  else if (currentQuestion.answer == 4) {
				_options[0] = currentQuestion.option4;
				_options[1] = currentQuestion.option1;
				_options[2] = currentQuestion.option3;
				_options[3] = currentQuestion.option2;
			}
			QuestionMS q = new QuestionMS(currentQuestion.statement, _options[0], _options[1], _options[2], _options[3]);
			// Admission questions also carry the Pquestion's attached text, copied into q.text.
			q.text = currentQuestion.text.text;
			questions[i] = q;
			Debug.Log(":: " +question[i].statement + " >> "+ questions[i].text);
		}
		return questions;
	}	
}
