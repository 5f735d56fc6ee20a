/*
 * Holds a true/false question and can build an array of them from the true/false set loaded by
 * TriviaControl. CreateFromDB is a coroutine that requests the set and waits until TriviaControl
 * flags the list as loaded. It then turns each entry into a question, with a numeric answer of 1
 * meaning true, and sets ready so callers can poll for completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class QuestionTF
{

    public string question;
    public bool answer;

    public QuestionTF[] myQuestions;
    public bool ready;

    public QuestionTF(string q, bool a)
    {
        question = q;
        answer = a;
    }

    public IEnumerator CreateFromDB() {
        TriviaControl.singleton.GetPreguntasFV();

        yield return new WaitUntil(() => TriviaControl.singleton.bListPreguntasFV == true);

        Pquestion[] pq = TriviaControl.singleton.iPreguntasFV;
        List<QuestionTF> l = new List<QuestionTF>();
        for (int i = 0; i < pq.Length; i++) {
            QuestionTF q = new QuestionTF(pq[i].statement, pq[i].answer == 1);
            l.Add(q);
        }
        myQuestions = l.ToArray();
        ready = true;
    }
}
