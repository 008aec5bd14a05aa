/*
 * Builds a fixed, hard-coded set of multiple-choice questions and decides when one should appear.
 * Each question is tied to a data file, time values, a set of level numbers and a colour. The
 * constructor fills the public questions list once through CreateQuestions, and GetQuestions hands
 * out a linked-list copy in insertion order. CheckForQuestion tests one question against the
 * playback time and visible window held by WavesArtifact. TranslateIndex mirrors an index against
 * WavesArtifact's electrode count.
 */
using System.Collections.Generic;
using UnityEngine;

public class Questionnaire {
    public List<GenericQuestion> questions;
    /// <summary>
    /// The list must exist before CreateQuestions runs, because CreateQuestions only appends to it.
    /// </summary>
    public Questionnaire() {
        questions = new List<GenericQuestion>();
        CreateQuestions();
    }

    /// <summary>
    /// The new LinkedList holds the same question objects in list order. Adding or removing nodes
    /// in the copy leaves questions unchanged, but changes to a question object are seen through
    /// both.
    /// </summary>
    public LinkedList<GenericQuestion> GetQuestions() {
        return new LinkedList<GenericQuestion>(questions);
    }

    /// <summary>
    /// Each call appends another 18 questions, so calling this again after the constructor leaves
    /// every question in the list twice.
    /// </summary>
    public void CreateQuestions() {
        // Every question gets this same file, read from WavesArtifact.defaultFile at the moment
        // this runs.
        string file = WavesArtifact.defaultFile;
        // These locals are scratch values reassigned before each constructor call. A single int
        // level is passed where one level applies, and a List<int> where several do.
        int level = 18;
        string q;
        List<string> options;
        int cOption;
        float st;
        float et;

        q = "Does the following wave have any distorsion?";
        options = new List<string>();
        options.Add("AC distortion");
        options.Add("No");
        options.Add("Eye movement artifact");
        options.Add("Eye movement artifact and AC distortion");
        // Every cOption value here stays below its option count, so each fits as a zero-based
        // position. For example, 3 here would be "Eye movement artifact and AC distortion", the
        // fourth entry.
        cOption = 3;
        st = 0;
        et = 5;
        Question qu1 = new Question(level, file, q, options, cOption, st, et, Color.blue);


        //Pregunta cerrada de 0 a 1
        //Marca el tipo de onda al principio
        level = 16;
        q = "What kind of wave is represented?";
        options = new List<string>();
        options.Add("Alpha");
        options.Add("Beta");
        options.Add("Theta");
        options.Add("Delta");
        cOption = 1;
        st = 0.65f;
        et = 1.5f;
        Question qu2 = new Question(level, file, q, options, cOption, st, et, Color.green);

        List<int> levels = new List<int>();
        // The bound i < 16 stops before 16, giving levels 1 through 15, which is 15 entries.
        for (int i = 1; i < 16; i++) {
            levels.Add(i);
        }
        q = "Is there any artifact?";
        options = new List<string>();
        options.Add("Yes, Muscle Artifacts");
        options.Add("Eye movement artifact");
        options.Add("Yes, Muscle and Eye movement artifacts");
        options.Add("No");
        cOption = 1;
        st = 2.8f;
        et = 3.2f;
        Question qu3 = new Question(levels, file, q, options, cOption, st, et, Color.blue);

        level = 18;
        q = "Does the following wave have an AC distorsion?";
        options = new List<string>();
        options.Add("Yes");
        options.Add("No");
        cOption = 0;
        st = 8.0f;
        et = 9.0f;
        Question qu4 = new Question(level, file, q, options, cOption, st, et, Color.red);



        level = 18;
        q = "Does the following wave have an AC distorsion?";
        options = new List<string>();
        options.Add("Yes");
        options.Add("No");
        cOption = 0;
        st = 12.0f;
        et = 15.0f;
        Question qu5 = new Question(level, file, q, options, cOption, st, et, Color.red);

        //Pregunta cerrada de 5 a 18
        levels = new List<int>();
        // levels is pointed at a new list instead of being cleared, so the list already handed to
        // qu3 is never altered. The inclusive bound gives 5 through 18, which is 14 entries.
        for (int i = 5; i <= 18; i++) {
            levels.Add(i);
        }
        q = "Is there any kind of artifact?";
        options = new List<string>();
        options.Add("None");
        options.Add("Muscle artifact");
        options.Add("Eyes movement artifact");
        options.Add("Breathing artifact");
        cOption = 2;
        st = 10.4f;
        et = 12.0f;
        Question qu6 = new Question(levels, file, q, options, cOption, st, et, Color.green);

        //Pregunta compleja
        //Pregunta cerrada preguntando por las dos ondas: 5 y 6
        q = "What kind of waves/artifacts are represented?";
        options = new List<string>();
        options.Add("The red one is Alpha and the blue one is Beta");
        options.Add("The red one is Beta, he blue one is Alpha");
        options.Add("The red one is an eye movement artifact, the blue one is Beta");
        options.Add("None");
        cOption = 3;
        st = 15.2f;
        // ComplexQuestion takes only a start time, with no end time or colour. Its spans and
        // colours come from the BasicQuestion parts added to it, each with its own levels, start,
        // end and colour.
        ComplexQuestion qu7 = new ComplexQuestion(file, q, options, cOption, st);
        levels = new List<int>();
        levels.Add(5);
        levels.Add(6);
        // A part's span need not start at the question's st. Here the red part starts at the same
        // 15.2, but qu9's first part begins at 25.1, before its st of 25.8, and qu13's parts begin
        // after its st of 45.2.
        BasicQuestion qu71 = new BasicQuestion(levels, 15.2f, 16.6f, Color.red);
        levels = new List<int>();
        levels.Add(7);
        levels.Add(8);
        levels.Add(9);
        BasicQuestion qu72 = new BasicQuestion(levels, 17f, 18f, Color.blue);
        // Parts are added one at a time, in order, here red first and then blue.
        qu7.AddMinorQuestion(qu71);
        qu7.AddMinorQuestion(qu72);

        //Pregunta cerrada de 1 a 20
        levels = new List<int>();
        for (int i = 1; i <= 20; i++) {
            levels.Add(i);
        }
        q = "What kind of artifact is the main cause of distortion?";
        options = new List<string>();
        options.Add("Eye movement Artifact");
        options.Add("Heart Artifact");
        options.Add("Breathing Artifact");
        options.Add("Muscle Artifact");
        cOption = 3;
        st = 21.0f;
        et = 23.2f;
        Question qu8 = new Question(levels, file, q, options, cOption, st, et, Color.red);



        //Pregunta completa: pregunta cerrada sobre "que ondas"; partir de aquí, preguntas cerradas sobre partes concretas de las ondas.
        q = "What kind of artifacts are the main cause of distortion?";
        options = new List<string>();
        options.Add("Eye movement and Breathing Artifacts");
        options.Add("Heart Artifact");
        options.Add("Muscle Artifact");
        options.Add("Eye movement and Muscle Artifacts");
        cOption = 3;
        st = 25.8f;
        ComplexQuestion qu9 = new ComplexQuestion(file, q, options, cOption, st);
        levels = new List<int>();
        for (int i = 0; i < 5; i++) {
            levels.Add(i);
        }
        BasicQuestion qu91 = new BasicQuestion(levels, 25.1f, 26.2f, Color.red);
        levels = new List<int>();
        for (int i = 5; i <= 6; i++) {
            levels.Add(i);
        }
        BasicQuestion qu92 = new BasicQuestion(levels, 26.1f, 29.0f, Color.blue);
        qu9.AddMinorQuestion(qu91);
        qu9.AddMinorQuestion(qu92);


        //Pregunta completa: pregunta cerrada sobre "que ondas"; partir de aquí, preguntas cerradas sobre partes concretas de las ondas.
        //Pregunta compleja
        q = "What kind of waves/artifacts are represented?";
        options = new List<string>();
        options.Add("Alpaha Waves");
        options.Add("Beta Waves");
        options.Add("Heart artifacts");
        cOption = 2;
        st = 31.4f;
        ComplexQuestion qu10 = new ComplexQuestion(file, q, options, cOption, st);
        levels = new List<int>();
        levels.Add(7);
        levels.Add(8);
        levels.Add(9);
        // One levels list instance is passed to all three parts, so they share levels 7, 8 and 9.
        // Each part spans 0.2 seconds, one second apart from the next.
        BasicQuestion qu101 = new BasicQuestion(levels, 31.4f, 31.6f, Color.red);
        BasicQuestion qu102 = new BasicQuestion(levels, 32.4f, 32.6f, Color.red);
        BasicQuestion qu103 = new BasicQuestion(levels, 33.4f, 33.6f, Color.red);
        qu10.AddMinorQuestion(qu101);
        qu10.AddMinorQuestion(qu102);
        qu10.AddMinorQuestion(qu103);


        //Pregunta completa: pregunta cerrada sobre "que ondas"; partir de aquí, preguntas cerradas sobre partes concretas de las ondas.
        //Pregunta compleja
        //Pregunta cerrada preguntando por la onda
        q = "What kind of waves/artifacts are represented?";
        options = new List<string>();
        options.Add("Beta waves");
        options.Add("Alpha waves");
        options.Add("Eye movement artifacts");
        options.Add("None");
        cOption = 2;
        st = 36.5f;
        ComplexQuestion qu11 = new ComplexQuestion(file, q, options, cOption, st);
        levels = new List<int>();
        for (int i = 1; i <= 18; i++) {
            levels.Add(i);
        }
        BasicQuestion qu111 = new BasicQuestion(levels, 36.7f, 36.9f, Color.red);
        BasicQuestion qu112 = new BasicQuestion(levels, 37.8f, 38.2f, Color.red);
        qu11.AddMinorQuestion(qu111);
        qu11.AddMinorQuestion(qu112);

        //Pregunta cerrada preguntando por la superposición de ondas
        levels = new List<int>();
        for (int i = 9; i <= 16; i++) {
            levels.Add(i);
        }
        q = "What kind of waves are represented?";
        options = new List<string>();
        options.Add("Alpha waves");
        options.Add("Beta waves");
        options.Add("Theta waves");
        options.Add("Delta waves");
        cOption = 1;
        st = 40.1f;
        et = 41.2f;
        Question qu12 = new Question(levels, file, q, options, cOption, st, et, Color.blue);



        //Pregunta completa: pregunta cerrada sobre "que ondas"; partir de aquí, preguntas cerradas sobre partes concretas de las ondas.
        q = "What kind of artifacts are the main cause of distortion?";
        options = new List<string>();
        options.Add("Eye movement and Breathing Artifacts");
        options.Add("Heart Artifact");
        options.Add("Muscle Artifact");
        options.Add("Eye movement and Muscle Artifacts");
        cOption = 3;
        st = 45.2f;
        ComplexQuestion qu13 = new ComplexQuestion(file, q, options, cOption, st);
        levels = new List<int>();
        for (int i = 0; i <= 12; i++) {
            levels.Add(i);
        }
        BasicQuestion qu131 = new BasicQuestion(levels, 48.5f, 49.5f, Color.red);
        levels = new List<int>();
        for (int i = 0; i <= 18; i++) {
            levels.Add(i);
        }
        BasicQuestion qu132 = new BasicQuestion(levels, 45.4f, 47.0f, Color.blue);
        qu13.AddMinorQuestion(qu131);
        qu13.AddMinorQuestion(qu132);

        //Pregunta cerrada
        //Sin distorsiones
        levels = new List<int>();
        for (int i = 8; i <= 13; i++) {
            levels.Add(i);
        }
        q = "What kind of waves/artifacts are represented?";
        options = new List<string>();
        options.Add("Alpha waves");
        options.Add("Beta waves");
        options.Add("Theta waves");
        options.Add("Eye Artifacts");
        cOption = 0;
        st = 50f;
        // The int literal 51 converts implicitly to 51f; splitting the statement over two lines
        // changes nothing.
        et = 51
            ;
        Question qu14 = new Question(levels, file, q, options, cOption, st, et, Color.blue);


        //Pregunta cerrada: muestran ondas a partir 60 segundos
        //Artefactos en ciertas ondas
        levels = new List<int>();
        for (int i = 1; i <= 8; i++) {
            levels.Add(i);
        }
        q = "What kind of waves/artifacts are represented?";
        options = new List<string>();
        options.Add("Alpha waves");
        options.Add("Beta waves");
        options.Add("Eye movement and Muscle Artifacts");
        options.Add("Eye movement artifacts");
        cOption = 2;
        st = 59f;
        et = 59.95f;
        Question qu15 = new Question(levels, file, q, options, cOption, st, et, Color.red);

        //Pregunta cerrada: posicion concreta
        //Sin distorsiones
        levels = new List<int>();
        for (int i = 8; i <= 12; i++) {
            levels.Add(i);
        }
        q = "What kind of waves are those waves?";
        options = new List<string>();
        options.Add("Alpha waves");
        options.Add("Beta waves");
        options.Add("Theta waves");
        options.Add("Eye movement artifacts");
        cOption = 2;
        st = 64.3f;
        et = 64.95f;
        Question qu16 = new Question(levels, file, q, options, cOption, st, et, Color.red);

        //Pregunta cerrada: posicion concreta
        //Artefactos en ciertas ondas
        levels = new List<int>();
        for (int i = 5; i <= 14; i++) {
            levels.Add(i);
        }
        q = "What kind of waves/artifacts are represented?";
        options = new List<string>();
        options.Add("Alpha waves");
        options.Add("Beta waves");
        options.Add("Theta waves");
        options.Add("Eye movement artifacts");
        cOption = 3;
        st = 67.8f;
        et = 68.2f;
        Question qu17 = new Question(levels, file, q, options, cOption, st, et, Color.blue);




        //Pregunta compleja: se trata de un caso para mirar un poco hacía atrás. Pregunta cerrada 
        //sobre "que ondas"; partir de aquí, preguntas cerradas sobre partes concretas de las ondas.
        //Pregunta cerrada: posicion concreta
        q = "What kind of wave is the following wave?";
        options = new List<string>();
        options.Add("Alpha");
        options.Add("Beta");
        options.Add("Theta");
        options.Add("Delta");
        cOption = 0;
        st = 70.35f;
        ComplexQuestion qu18 = new ComplexQuestion(file, q, options, cOption, st);

        //VER LAS ONDAS de HACE ATRÁS
        BasicQuestion qu181 = new BasicQuestion(13, 70.4f, 71.4f, Color.red);
        BasicQuestion qu182 = new BasicQuestion(17, 70.4f, 71.4f, Color.red);
        qu18.AddMinorQuestion(qu181);
        qu18.AddMinorQuestion(qu182);



        // These Add calls set the order GetQuestions returns. That order follows creation, not st:
        // qu6 at 10.4 comes after qu5 at 12.0.
        questions.Add(qu1);
        questions.Add(qu2);
        questions.Add(qu3);
        questions.Add(qu4);
        questions.Add(qu5);
        questions.Add(qu6);
        questions.Add(qu7);
        questions.Add(qu8);
        questions.Add(qu9);
        questions.Add(qu10);
        questions.Add(qu11);
        questions.Add(qu12);
        questions.Add(qu13);
        questions.Add(qu14);
        questions.Add(qu15);
        questions.Add(qu16);
        questions.Add(qu17);
        questions.Add(qu18);
    }

    /// <summary>
    /// Returns true only when the question is unanswered, playback has moved strictly past its
    /// timeOrigin, and that origin lies inside the shown window with both bounds included. For
    /// example, a timeOrigin of 15.2 with a window of 10 to 20 gives true at time 15.3 but false at
    /// exactly 15.2. It also gives false once the window moves to 16 to 26.
    /// </summary>
    public bool CheckForQuestion(GenericQuestion q) {
        // The time comes from a static member, while the window bounds are read through
        // WavesArtifact.Instance, so that instance must be set before this is called.
        float t = WavesArtifact.CurrentTime;
        float st = WavesArtifact.Instance.minTime; //Start Time (of the current bin)
        float et = WavesArtifact.Instance.maxTime; //End Time (of the current bin)

        // This logs on every call, so checking each question every frame writes one line per
        // question per frame.
        Debug.Log(q.timeOrigin + " vs " + st + "," + et + "  |  " + q.Title);

        return (!q.answered && t > q.timeOrigin && q.timeOrigin >= st && q.timeOrigin <= et);
    }

    //For some unknown reason the questionnaire elements are embedded in the wrong direction in the plots.
    public int TranslateIndex(int index) {
        // Mirrors index across 0 to numberElectrodes - 1: with 19 electrodes, 0 becomes 18 and 18
        // becomes 0. An index at or above the count gives a negative result, and applying the
        // mapping twice returns the original index.
        return WavesArtifact.Instance.numberElectrodes - index - 1;
    }
}
