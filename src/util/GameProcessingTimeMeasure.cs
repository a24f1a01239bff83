/*
 * Measures how long the update and draw phases take and how often they run. The Before and After
 * methods must bracket each phase. The inner measures time the phase itself, while the loop
 * measures run from one Before call to the next, and their Result is treated as milliseconds and
 * turned into a frame rate.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.util {
  /*
   *  処理時間の測定をしてくれるクラス 
   */
  class GameProcessingTimeMeasure {

    private const int NumMeasure = 100;

    private readonly AverageTimeMeasure updatingMeasure = new AverageTimeMeasure(NumMeasure);
    private readonly AverageTimeMeasure drawingMeasure = new AverageTimeMeasure(NumMeasure);
    private readonly AverageTimeMeasure drawingLoopMeasure = new AverageTimeMeasure(NumMeasure);
    private readonly AverageTimeMeasure updatingLoopMeasure = new AverageTimeMeasure(NumMeasure);

    public float UpdatingTime {
      private set;
      get;
    }

    public float DrawingTime {
      private set;
      get;
    }

    public float DrawingFrameRate {
      private set;
      get;
    }

    public float UpdatingFrameRate { 
      private set;
      get;
    }

    public void BeforeUpdate() {

      // On the first call no loop measure is running yet, so UpdatingFrameRate stays at 0 until
      // the second frame.
      if (updatingLoopMeasure.IsRunning()) {
        updatingLoopMeasure.Stop();
        UpdatingFrameRate = CalcFrameRate(updatingLoopMeasure.Result);
      }

      updatingLoopMeasure.Start();
      updatingMeasure.Start();
    }

    public void AfterUpdate() {
      updatingMeasure.Stop();
      UpdatingTime = updatingMeasure.Result;
    }

    public void BeforeDraw() {
      if (drawingLoopMeasure.IsRunning()) {
        drawingLoopMeasure.Stop();
        DrawingFrameRate = CalcFrameRate(drawingLoopMeasure.Result);
      }
      drawingLoopMeasure.Start();

      drawingMeasure.Start();
    }


    public void AfterDraw() {
      drawingMeasure.Stop();
      DrawingTime = drawingMeasure.Result;
    }

    /// <summary>
    /// Converts a duration in milliseconds to frames per second, e.g. 16 ms gives 62.5; a zero
    /// duration returns 9999 instead of dividing by zero.
    /// </summary>
    private float CalcFrameRate(float duration) {
      if (duration == 0.0f) {
        return 9999.0f;
      }
      return 1.0f / (duration / 1000.0f);
    }
  }
}
