/*
 * Holds a multiple-choice question with one correct answer and three wrong options, mirrored in a
 * four-slot options array. The full constructor places the answer first, and RandomizeEasy rotates
 * the order so the answer lands at answerIndex.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class QuestionMS
{

    public string question;
    public string answer;
    public string optionA;
    public string optionB;
    public string optionC;
    public int answerIndex;
    public string[] options;

    public string text;

    public QuestionMS()
    {
        options = new string[4];
    }

    public QuestionMS(string question, string answer, string optA, string optB, string optC)
    {
        this.question = question;
        this.answer = answer;
        this.optionA = optA;
        this.optionB = optB;
        this.optionC = optC;
        options = new string[4];
        options[0] = answer;
        options[1] = optA;
        options[2] = optB;
        options[3] = optC;
        answerIndex = 0;
    }

    public void RandomizeEasy() {
        // Integer Range excludes its upper bound, so answerIndex is 0, 1 or 2, and the rest follow
        // cyclically. For index 2, optionA goes to 3, optionB to 0 and optionC to 1.
        answerIndex = UnityEngine.Random.Range(0, 3);
        options[answerIndex] = answer;
        options[(answerIndex + 1) % 4] = optionA;
        options[(answerIndex + 2) % 4] = optionB;
        options[(answerIndex + 3) % 4] = optionC;
    }

}
