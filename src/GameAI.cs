/*
 * Steers a computer paddle with fuzzy logic. Start builds the engine once: opponent and ball
 * position inputs with five sets each, a two-set ball direction, a five-set ImpactPoint output on
 * 0..1, and 50 rules that map every direction, opponent and ball combination to one impact set.
 * getAxis needs Start to have run first. It defuzzifies the current inputs into an impact
 * fraction, scales that by the paddle height to choose a point on the paddle, and returns step,
 * -step or 0 to move that point toward the ball.
 */
using UnityEngine;
using FLS;
using FLS.Rules;

public class GameAI : MonoBehaviour
{
    /// <summary>
    /// Built in Start and only read by getAxis afterwards, so calling getAxis before Start finds it
    /// null.
    /// </summary>
    private IFuzzyEngine fuzzyEngine;
    /// <summary>
    /// Size of the value getAxis returns; Start sets it to 1, so results are 1, -1 or 0.
    /// </summary>
    private float step;
    // Start is called before the first frame update
    void Start()
    {
        step = 1f;

        LinguisticVariable opponentPos = new LinguisticVariable("OpponentPosition");
        // Position sets span -5 to 5. L and H are right triangles peaking at -5 and 5, so L covers
        // the bottom edge and H the top edge.
        var opponentPos_L = opponentPos.MembershipFunctions.AddTriangle("L", -5, -5, -2.5);
        // Neighbouring sets overlap, so one value can belong to two of them: at -1.25, ML gives
        // (-1 - -1.25) / 1.5 ≈ 0.17 and M gives (-1.25 - -1.5) / 1.5 ≈ 0.17, while at 0 only M
        // applies, with degree 1.
        var opponentPos_ML = opponentPos.MembershipFunctions.AddTriangle("ML", -4, -2.5, -1);
        var opponentPos_M = opponentPos.MembershipFunctions.AddTriangle("M", -1.5, 0, 1.5);
        var opponentPos_MH = opponentPos.MembershipFunctions.AddTriangle("MH", 1, 2.5, 4);
        var opponentPos_H = opponentPos.MembershipFunctions.AddTriangle("H", 2.5, 5, 5);

        // Uses the same five triangles as OpponentPosition, so both inputs share the -5..5 scale,
        // and values beyond ±5 fall outside every triangle's base.
        LinguisticVariable ballPos = new LinguisticVariable("BallPosition");
        var ballPos_L = ballPos.MembershipFunctions.AddTriangle("L", -5, -5, -2.5);
        var ballPos_ML = ballPos.MembershipFunctions.AddTriangle("ML", -4, -2.5, -1);
        var ballPos_M = ballPos.MembershipFunctions.AddTriangle("M", -1.5, 0, 1.5);
        var ballPos_MH = ballPos.MembershipFunctions.AddTriangle("MH", 1, 2.5, 4);
        var ballPos_H = ballPos.MembershipFunctions.AddTriangle("H", 2.5, 5, 5);

        LinguisticVariable ballDir = new LinguisticVariable("BallDirection");
        // Both sets are zero-width triangles sitting on -1 and 1, so ballDir belongs to a set only
        // when it is exactly -1 (DOWN) or 1 (UP); any other value lies outside both.
        var ballDir_D = ballDir.MembershipFunctions.AddTriangle("DOWN", -1, -1, -1);
        var ballDir_U = ballDir.MembershipFunctions.AddTriangle("UP", 1, 1, 1);

        LinguisticVariable impactPoint = new LinguisticVariable("ImpactPoint");
        // The output sets cover 0..1 as a fraction of paddle height, with L peaking at 0 and H at
        // 1. The myPos_ prefix names these ImpactPoint sets, not the myPos argument of getAxis.
        var myPos_L = impactPoint.MembershipFunctions.AddTriangle("L", 0, 0, 0.25);
        var myPos_ML = impactPoint.MembershipFunctions.AddTriangle("ML", 0.1f, 0.25f, 0.4f);
        var myPos_M = impactPoint.MembershipFunctions.AddTriangle("M", 0.35f, 0.5f, 0.65f);
        var myPos_MH = impactPoint.MembershipFunctions.AddTriangle("MH", 0.6f, 0.75f, 0.9f);
        var myPos_H = impactPoint.MembershipFunctions.AddTriangle("H", 0.75, 1, 1);

        // Each rule ANDs one direction set with one opponent set and one ball set. The 25 DOWN
        // rules step through the opponent sets L to H, each paired with all five ball sets, so
        // every in-range position pair has exactly one DOWN rule.
        var rule1 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_L));
        var rule2 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_MH));
        var rule3 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_ML));
        var rule4 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_L));
        var rule5 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_M));
        var rule6 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_L));
        var rule7 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_ML));
        var rule8 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_H));
        var rule9 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_L));
        var rule10 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_M));
        var rule11 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_M));
        var rule12 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_H));
        var rule13 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_ML));
        var rule14 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_ML));
        var rule15 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_M));
        var rule16 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_M));
        var rule17 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_L));
        var rule18 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_L));
        var rule19 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_H));
        var rule20 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_H));
        var rule21 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_M));
        var rule22 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_M));
        var rule23 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_ML));
        var rule24 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_L));
        var rule25 = Rule.If(ballDir.Is(ballDir_D).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_H));

        // The 25 UP rules repeat the same grid with ballDir_U but often pick a different impact
        // set: opponent L with ball M gives ML going down (rule3) but MH going up (rule28).
        var rule26 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_L));
        var rule27 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_ML));
        var rule28 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_MH));
        var rule29 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_H));
        var rule30 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_L)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_M));
        var rule31 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_L));
        var rule32 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_H));
        var rule33 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_L));
        var rule34 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_MH));
        var rule35 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_ML)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_M));
        var rule36 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_M));
        var rule37 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_MH));
        var rule38 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_MH));
        var rule39 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_L));
        var rule40 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_M)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_M));
        var rule41 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_M));
        var rule42 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_M));
        var rule43 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_ML));
        var rule44 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_H));
        var rule45 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_MH)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_H));
        var rule46 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_L))).Then(impactPoint.Is(myPos_M));
        var rule47 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_ML))).Then(impactPoint.Is(myPos_M));
        var rule48 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_M))).Then(impactPoint.Is(myPos_H));
        var rule49 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_MH))).Then(impactPoint.Is(myPos_L));
        var rule50 = Rule.If(ballDir.Is(ballDir_U).And(opponentPos.Is(opponentPos_H)).And(ballPos.Is(ballPos_H))).Then(impactPoint.Is(myPos_H));

        // Only rules passed to these Add calls take part in Defuzzify; a rule built above but left
        // out here would have no effect.
        fuzzyEngine = new FuzzyEngineFactory().Default();
        fuzzyEngine.Rules.Add(rule1, rule2, rule3, rule4, rule5);
        fuzzyEngine.Rules.Add(rule6, rule7, rule8, rule9, rule10);
        fuzzyEngine.Rules.Add(rule11, rule12, rule13, rule14, rule15);
        fuzzyEngine.Rules.Add(rule16, rule17, rule18, rule19, rule20);
        fuzzyEngine.Rules.Add(rule21, rule22, rule23, rule24, rule25);
        fuzzyEngine.Rules.Add(rule26, rule27, rule28, rule29, rule30);
        fuzzyEngine.Rules.Add(rule31, rule32, rule33, rule34, rule35);
        fuzzyEngine.Rules.Add(rule36, rule37, rule38, rule39, rule40);
        fuzzyEngine.Rules.Add(rule41, rule42, rule43, rule44, rule45);
        fuzzyEngine.Rules.Add(rule46, rule47, rule48, rule49, rule50);
    }

    /// <summary>
    /// The result is positive when the chosen point on the paddle is less than ballPos, negative
    /// when greater and 0 when equal. myPos is used only in that comparison and is not passed to
    /// the fuzzy engine.
    /// </summary>
    public float getAxis(double ballDir, double opponentPos, double ballPos, double myPos)
    {
        // ballDir => BALL_UP = 1, BALL_DOWN = -1
        // opponentPos => opponent's paddle position relative to the middle line. Objective: ~0
        // ballPos => ball position relative to he middle of the pagghe. Range from y= -5 to 5
        // myPos => paddle position relative to the middle line. Objective ~0

        // Predict ball's impact point
        var impactPoint = fuzzyEngine.Defuzzify(new { BallDirection = ballDir, OpponentPosition = opponentPos, BallPosition = ballPos});
        // The anonymous object's property names match the linguistic variable names declared in
        // Start. The output sets it combines all lie within 0..1, so scaling by Paddle.height
        // gives a distance along the paddle: an impact of 0.25 with a height of 2 gives newPos
        // 0.5.
        double newPos = (float)impactPoint*Paddle.height;
        // Paddle position + paddle hight/2
        double myCenter = myPos + (Paddle.height / 2);
        // Subtracting newPos from the paddle centre gives the point that should meet the ball.
        // With myPos 0, Paddle.height 2 and impact 0.25, myCenter is 1, newPos is 0.5 and
        // playerPosition is 0.5.
        double playerPosition = myCenter - newPos;

        // With ballPos 2 and playerPosition 0.5, this branch returns step to move toward larger
        // values. Only exact equality reaches the branch that returns 0.
        if (playerPosition < ballPos)
        {
            return step;
        }
        else if (playerPosition > ballPos)
        {
            return -step;
        }
        else
        {
            return 0;
        }
    }
}
